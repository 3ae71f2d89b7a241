using System;
using System.Xml.Linq;
using IxleLia.DataTypes;

namespace IxleLia.DataTypes.Example
{
    /// <summary>
    /// Prints each number of a send reply with its status, then a utility's reply text of a type.
    /// Usage: Example REPLY.xml UTILITY_ID TYPE [KEYWORDS]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            SendSMSResult result = new SendSMSResult(XElement.Load(args[0]));
            Console.WriteLine($"Send for {result.CustomerName}:");
            foreach (SendResult sendResult in result.SendResults)
                Console.WriteLine($"  {CellNumber.FormattedCellNumber(sendResult.CellNumber)}  {sendResult.Status}  {sendResult.StatusNote}");

            ReturnMessage.CustRtnMsgType type = Enum.Parse<ReturnMessage.CustRtnMsgType>(args[2], true);
            Console.WriteLine($"{type} reply for utility {args[1]}:");
            Console.WriteLine(ReturnMessage.GetRtnMsg(type, args[1], args.Length > 3 ? args[3] : null));
        }
    }
}
