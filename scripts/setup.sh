#!/usr/bin/env bash
# Installs what builds and runs need on a new Debian machine (Mono, Windows Forms, Xvfb),
# then starts the local servers that runs and tests use (IMAP, MariaDB).
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
need=()
command -v mono >/dev/null || need+=(mono-devel)
[ -e /usr/lib/mono/4.5/System.Windows.Forms.dll ] || need+=(libmono-system-windows-forms4.0-cil)
command -v xvfb-run >/dev/null || need+=(xvfb xauth)
ls /usr/lib/*/libsqlite3.so.0 >/dev/null 2>&1 || need+=(libsqlite3-0)
[ -e /usr/share/fonts/truetype/dejavu/DejaVuSans.ttf ] || need+=(fonts-dejavu-core)
command -v xdg-open >/dev/null || need+=(xdg-utils)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" </dev/null
fi
bash "$root/stubs/imap/start.sh"
bash "$root/stubs/mariadb/start.sh"
