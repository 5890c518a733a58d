#!/usr/bin/env bash
# Starts the program: the SQL Server stand-in on 127.0.0.1:14330 (data in stubs/SqlServerStandIn/data)
# and the web services of web/ on http://127.0.0.1:8080/ (host stand-in for xsp4, see README).
set -e
cd "$(dirname "$0")"
dotnet build BELVANO.slnx -v q -nologo
mono stubs/SqlServerStandIn/bin/Debug/net48/SqlServerStandIn.exe 14330 stubs/SqlServerStandIn/data &
trap 'kill $! 2>/dev/null' EXIT
cd web
mono ../stubs/WebHost/bin/Debug/net48/WebHost.exe 8080 .
