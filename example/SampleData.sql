-- Sample rows for the example: utility 1001 with its own templates, and the '0000' defaults.
INSERT INTO Utility (UtilityId, FormalName, OutageNumber) VALUES ('1001', 'Riverside Electric', '1-800-555-0199');

INSERT INTO TextingSettings (UtilityId, ReturnMessages) VALUES ('1001',
'<ArrayOfReturnMessageInfo>
  <ReturnMessageInfo><Type>Success</Type><Value>{name} has your outage report.{newln}Updates: {login}</Value></ReturnMessageInfo>
  <ReturnMessageInfo><Type>KeywordsList</Type><Value>Text one of: {keywd}</Value></ReturnMessageInfo>
</ArrayOfReturnMessageInfo>');

INSERT INTO TextingSettings (UtilityId, ReturnMessages) VALUES ('0000',
'<ArrayOfReturnMessageInfo>
  <ReturnMessageInfo><Type>Success</Type><Value>Thank you, your outage was reported to {name}.</Value></ReturnMessageInfo>
  <ReturnMessageInfo><Type>AlreadyReported</Type><Value>An outage at your address is already reported to {name}.</Value></ReturnMessageInfo>
  <ReturnMessageInfo><Type>Help</Type><Value>To report an outage, call {name} at {phone}.</Value></ReturnMessageInfo>
  <ReturnMessageInfo><Type>Welcome</Type><Value>Welcome to outage texting from {name}. Text HELP for help.</Value></ReturnMessageInfo>
</ArrayOfReturnMessageInfo>');
