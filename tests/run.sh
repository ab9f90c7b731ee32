#!/usr/bin/env bash
# Builds the solution and runs every test under Mono inside Xvfb; the last line is "N passed, N failed".
set -u
cd "$(dirname "$0")/.."
export MONO_IOMAP=all MONO_WINFORMS_XIM_STYLE=disabled
dotnet build HerdRecords.slnx -nologo -v q || exit 1
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
xml=tests/bin/results.xml
rm -f "$xml"
# The handheld keeps its database under the user's application data: the tests use a folder of their own.
XDG_CONFIG_HOME=$(mktemp -d) xvfb-run -a mono "$runner" tests/bin/Debug/net48/Tests.dll -noshadow -xml "$xml"
code=$?
attr() { grep -o "<assembly [^>]*" "$xml" | grep -o " $1=\"[0-9]*\"" | grep -o "[0-9]*"; }
echo "$(attr passed) passed, $(( $(attr failed) + $(attr errors) )) failed"
exit $code
