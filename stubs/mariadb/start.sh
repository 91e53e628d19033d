#!/usr/bin/env bash
# Starts the MySQL server that 010 MidaTix runs against in runs and tests: Debian's MariaDB on
# 127.0.0.1:3306, with the database and user of the test settings and 010's schema loaded.
#
#   stubs/mariadb/start.sh     installs mariadb-server when missing, starts it, loads the schema
#
# Idempotent: a server that already answers is left running; the database, the user and the
# schema (010_MidaTix/sql/schema.sql) are created only where missing. No systemd here: the
# server is started in the background on its own, its output going to the log below.
#
# Environment (optional):
#   MIDATIX_DB        database   (default midatix)
#   MIDATIX_DB_USER   user       (default midatix)
#   MIDATIX_DB_PASS   password   (default midatix)
#   MIDATIX_DB_LOG    server log (default /tmp/midatix-mariadb/mariadb.log)
set -euo pipefail

HERE="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
SCHEMA="${HERE}/../../010_MidaTix/sql/schema.sql"
DB="${MIDATIX_DB:-midatix}"
DB_USER="${MIDATIX_DB_USER:-midatix}"
DB_PASS="${MIDATIX_DB_PASS:-midatix}"
LOG="${MIDATIX_DB_LOG:-/tmp/midatix-mariadb/mariadb.log}"
SOCK=/run/mysqld/mysqld.sock

log() { echo "[mariadb] $*"; }
die() { echo "[mariadb] ERROR: $*" >&2; exit 1; }

if [ "$(id -u)" -ne 0 ]; then
    command -v sudo >/dev/null 2>&1 || die "must run as root (installs packages, starts the server)"
    exec sudo -E bash "${BASH_SOURCE[0]}" "$@"
fi

# Packages: the package must not start a server of its own (it would keep this script's output
# open), so services are held back while it installs unless a policy already says so.
if ! command -v mariadbd >/dev/null 2>&1 || ! command -v mariadb >/dev/null 2>&1; then
    log "installing mariadb-server"
    policy=0
    if [ ! -e /usr/sbin/policy-rc.d ]; then
        printf '#!/bin/sh\nexit 101\n' >/usr/sbin/policy-rc.d && chmod +x /usr/sbin/policy-rc.d
        policy=1
    fi
    mkdir -p "$(dirname "$LOG")"
    export DEBIAN_FRONTEND=noninteractive
    { apt-get update -qq && apt-get install -y -qq --no-install-recommends mariadb-server mariadb-client; } \
        >"$(dirname "$LOG")/install.log" 2>&1 </dev/null || rc=$?
    [ "$policy" -eq 0 ] || rm -f /usr/sbin/policy-rc.d
    [ "${rc:-0}" -eq 0 ] || die "could not install mariadb-server (see $(dirname "$LOG")/install.log)"
fi

up() { mariadb-admin --socket="$SOCK" -uroot ping >/dev/null 2>&1; }

if up; then
    log "server already running"
else
    mkdir -p "$(dirname "$LOG")" /run/mysqld
    chown mysql:mysql /run/mysqld
    datadir="$(my_print_defaults --mysqld 2>/dev/null | sed -n 's/^--datadir=//p' | tail -n1)"
    datadir="${datadir:-/var/lib/mysql}"
    if [ ! -d "${datadir}/mysql" ]; then
        log "creating the data folder ${datadir}"
        mariadb-install-db --user=mysql --datadir="$datadir" >>"$LOG" 2>&1 || die "mariadb-install-db failed (see $LOG)"
    fi
    log "starting the server (log: $LOG)"
    setsid mariadbd --user=mysql --datadir="$datadir" --socket="$SOCK" \
        --bind-address=127.0.0.1 --port=3306 >>"$LOG" 2>&1 </dev/null &
    for _ in $(seq 1 60); do up && break; sleep 1; done
    up || die "the server did not come up (see $LOG)"
fi

# Database, user (over TCP the client may be seen as localhost or as 127.0.0.1) and schema.
mariadb --socket="$SOCK" -uroot <<SQL
CREATE DATABASE IF NOT EXISTS \`${DB}\` CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS '${DB_USER}'@'localhost' IDENTIFIED BY '${DB_PASS}';
CREATE USER IF NOT EXISTS '${DB_USER}'@'127.0.0.1' IDENTIFIED BY '${DB_PASS}';
GRANT ALL PRIVILEGES ON \`${DB}\`.* TO '${DB_USER}'@'localhost';
GRANT ALL PRIVILEGES ON \`${DB}\`.* TO '${DB_USER}'@'127.0.0.1';
SQL
mariadb --socket="$SOCK" -uroot "$DB" <"$SCHEMA" || die "loading $SCHEMA failed"
log "ready: 127.0.0.1:3306, database ${DB}, user ${DB_USER}"
