#!/bin/bash
# Builds every project and runs the xunit tests under Mono in a virtual display.
set -e
cd "$(dirname "$0")"
dotnet build Engineer.sln -c Debug -nologo -v q
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
MONO_IOMAP=all xvfb-run -a mono "$runner" tests/bin/Debug/net48/Engineer.Tests.dll -parallel none "$@"
