#!/usr/bin/env bash
# Builds the library, the TestApp and the tests, then runs the tests under Mono and a virtual display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Tests/MFire.Tests.csproj -c Release -nologo -v q -clp:ErrorsOnly
export MONO_IOMAP=all
runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
set +e
HOME="$(mktemp -d)" xvfb-run -a mono "$runner" Tests/bin/Release/net48/MFire.Tests.dll -noshadow 2>&1 | tee /tmp/mfire-tests.log
rc=${PIPESTATUS[0]}
set -e
line=$(grep -E "Total: [0-9]+" /tmp/mfire-tests.log | tail -n 1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$line")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$line")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$line")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$line")
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
exit "$rc"
