#!/bin/bash
# Builds the library and the tests, runs the tests under Xvfb with mono and ends with the line
# "N passed, N failed". Exits non-zero when the build or a test fails.
set -e
cd "$(dirname "$0")/.."
dotnet build tests/Tests.csproj -c Release -nologo -v q
dotnet build example/Example.csproj -c Release -nologo -v q
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
rm -f tests/bin/results.xml
set +e
xvfb-run -a mono "$runner" tests/bin/Release/net48/Tests.dll -noshadow -noappdomain -xml tests/bin/results.xml
status=$?
set -e
echo "$(grep -o '<assembly [^>]*>' tests/bin/results.xml | sed -n 's/.* passed="\([0-9]*\)" failed="\([0-9]*\)".*/\1 passed, \2 failed/p')"
exit $status
