#!/usr/bin/env bash
# Builds and starts the TestApp under Mono; without a display it runs on a virtual one (Xvfb).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build TestApp/TestApp.csproj -c Release -nologo -v q -clp:ErrorsOnly
cd TestApp/bin/Release/net48
# Open Example File opens ProgramFiles(x86)\NORBETOR\MFire\ExampleFiles, the installed examples
# folder; here ProgramFiles(x86) is this folder, and that folder holds the shipped examples.
mkdir -p NORBETOR/MFire
ln -sfn ../../Examples NORBETOR/MFire/ExampleFiles
export MONO_IOMAP=all
if [ -n "${DISPLAY:-}" ]; then
  exec env "ProgramFiles(x86)=$PWD" mono TestApp.exe
else
  exec env "ProgramFiles(x86)=$PWD" xvfb-run -a mono TestApp.exe
fi
