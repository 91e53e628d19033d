#!/usr/bin/env bash
# Starts MailBackup: installs what is missing, starts the local servers, builds the program and
# runs it under Mono, on $DISPLAY when one is set, else on a virtual screen (Xvfb).
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
cd "$root"
bash scripts/setup.sh
dotnet build 005_MailBackup/src/MailBackup/MailBackup.csproj -nologo -v q
export MONO_IOMAP=all
export GOOGLE_ACCOUNT_ROOT="${GOOGLE_ACCOUNT_ROOT:-$root/stubs/Google/accounts}"
cd 005_MailBackup/src/MailBackup/bin/Debug/net48
if [ -n "${DISPLAY:-}" ]; then
  exec mono MailBackup.exe "$@"
fi
exec xvfb-run -a -s "-screen 0 1280x900x24" mono MailBackup.exe "$@"
