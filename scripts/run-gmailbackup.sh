#!/usr/bin/env bash
# Starts GMailBackup: installs what is missing, starts the local servers, builds the program and
# runs it under Mono, on $DISPLAY when one is set, else on a virtual screen (Xvfb).
# The edition is the BackupType setting: the first argument, else GMAILBACKUP_TYPE, else the
# config's (SingleUser): "MultiUser" is the Google Apps edition, anything else the Gmail edition.
# RUN_OLDER_CODE, when set (e.g. "Single User BackUp": the older profile flow), goes into the config too.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
cd "$root"
bash scripts/setup.sh
dotnet build 005_MailBackup/src/GMailBackup/GMailBackup.csproj -nologo -v q
export MONO_IOMAP=all
export GOOGLE_ACCOUNT_ROOT="${GOOGLE_ACCOUNT_ROOT:-$root/stubs/Google/accounts}"
# Plain stand-ins for the Windows tools the program starts: regsvr32 and Internet Explorer.
export PATH="$root/stubs/regsvr32:$root/stubs/IExplore:$PATH"
cd 005_MailBackup/src/GMailBackup/bin/Debug/net48
cp "$root/005_MailBackup/src/GMailBackup/App.config" GMailBackup.exe.config
type="${1:-${GMAILBACKUP_TYPE:-}}"
if [ -n "$type" ]; then
  sed -i "s|<add key=\"BackupType\" value=\"[^\"]*\" />|<add key=\"BackupType\" value=\"$type\" />|" GMailBackup.exe.config
fi
if [ -n "${RUN_OLDER_CODE:-}" ]; then
  sed -i "s|<add key=\"RUN_OLDER_CODE\" value=\"[^\"]*\" />|<add key=\"RUN_OLDER_CODE\" value=\"$RUN_OLDER_CODE\" />|" GMailBackup.exe.config
fi
if [ -n "${DISPLAY:-}" ]; then
  exec mono GMailBackup.exe
fi
exec xvfb-run -a -s "-screen 0 1280x900x24" mono GMailBackup.exe
