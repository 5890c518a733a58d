#!/usr/bin/env bash
# Builds everything and runs all tests under Mono; ends with the line "N passed, N failed".
set -o pipefail
cd "$(dirname "$0")"
dotnet build BELVANO.slnx -v q -nologo || exit 1
mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/Tests.dll -noshadow -parallel none | tee /tmp/xunit-summary.txt
rc=$?
grep -o "Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*" /tmp/xunit-summary.txt | tail -1 | awk -F'[:,] *' '{ print $2 - $4 - $6 " passed, " $4 + $6 " failed" }'
exit $rc
