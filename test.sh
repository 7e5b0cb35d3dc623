#!/bin/bash
# Builds every project and runs the xunit tests under Mono in a virtual display.
# The console runner is copied beside the tests, so that Application.StartupPath (the folder of the
# running exe, where the program keeps its settings, CSPlugins and Librarys) is the tests' folder.
set -e
cd "$(dirname "$0")"
dotnet build Engineer.sln -c Debug -nologo -v q
out=tests/bin/Debug/net48
cp "$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')"xunit.runner.console/2.9.3/tools/net472/* $out/
MONO_IOMAP=all xvfb-run -a mono $out/xunit.console.exe $out/Engineer.Tests.dll -parallel none "$@"
