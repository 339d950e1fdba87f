#!/usr/bin/env bash
# Builds and starts the TestApp under Mono; without a display it runs on a virtual one (Xvfb).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build 001_TestApp/TestApp.csproj -c Release -nologo -v q -clp:ErrorsOnly
cd 001_TestApp/bin/Release/net48
# Open Example File reads the ProgramFiles(x86) folder that Windows sets; here it is this folder.
export MONO_IOMAP=all
if [ -n "${DISPLAY:-}" ]; then
  exec env "ProgramFiles(x86)=$PWD" mono TestApp.exe
else
  exec env "ProgramFiles(x86)=$PWD" xvfb-run -a mono TestApp.exe
fi
