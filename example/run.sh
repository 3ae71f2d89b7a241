#!/usr/bin/env bash
# Starts the SQL Server stand-in with the schema and the sample data, runs the example on the
# sample reply for a utility id and a reply type, then stops the stand-in.
# Usage: bash example/run.sh [UTILITY_ID] [TYPE] [KEYWORDS]
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build stubs/SqlServerStandIn -nologo -v q >/dev/null
dotnet build example -nologo -v q >/dev/null
dotnet stubs/SqlServerStandIn/bin/Debug/net10.0/SqlServerStandIn.dll 14330 src/Schema.sql example/SampleData.sql >/dev/null &
standIn=$!
trap 'kill $standIn' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/14330) 2>/dev/null; do sleep 0.2; done
dotnet example/bin/Debug/net10.0/Example.dll example/SampleReply.xml "${1:-1001}" "${2:-Success}" "${3:-}"
