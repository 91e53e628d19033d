#!/usr/bin/env bash
# The one command: installs what is missing, builds everything and runs the tests under Mono and Xvfb.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
cd "$root"
bash scripts/setup.sh
dotnet build MailBackupSuite.sln -nologo -v q
export MONO_IOMAP=all
export GOOGLE_ACCOUNT_ROOT="${GOOGLE_ACCOUNT_ROOT:-$root/stubs/Google/accounts}"
set +e
xvfb-run -a dotnet test tests/UnitTests/UnitTests.csproj -nologo 2>&1 | tee /tmp/mailbackup-test.log
rc=${PIPESTATUS[0]}
set -e
# The plain closing line: "N passed, N failed".
sed -nE 's/.*Failed: +([0-9]+), Passed: +([0-9]+),.*/\2 passed, \1 failed/p' /tmp/mailbackup-test.log | tail -1
exit "$rc"
