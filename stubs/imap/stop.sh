#!/usr/bin/env bash
# Stops the local IMAP server that stubs/imap/start.sh started (the dovecot run with its scratch
# configuration); the scratch folder stays until the next start lays it out anew.
set -euo pipefail
SCRATCH="${MAILBACKUP_IMAP_SCRATCH:-/tmp/mailbackup-imap}"
if [ "$(id -u)" -ne 0 ] && command -v sudo >/dev/null 2>&1; then
    exec sudo -E bash "${BASH_SOURCE[0]}" "$@"
fi
pidfile="${SCRATCH}/run/master.pid"
if [ -s "$pidfile" ] && pid="$(cat "$pidfile")" && kill -0 "$pid" 2>/dev/null; then
    dovecot -c "${SCRATCH}/dovecot.conf" stop 2>/dev/null || kill "$pid"
    for _ in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
    echo "[imap] stopped dovecot (pid ${pid})"
else
    echo "[imap] not running"
fi
