#!/usr/bin/env bash
# Starts the local IMAP server for runs and tests: Debian's dovecot on 127.0.0.1:993
# (IMAPS only), run with the configuration kept beside this script (dovecot.conf), the accounts of
# ./users, and Gmail-like mailboxes seeded from ./seed.
#
#   stubs/imap/start.sh        installs what is missing, starts the server, prints the accounts
#
# Idempotent: when the server started from this configuration is already up and answering, it
# changes nothing (the mail stays as it is). Otherwise it lays out the scratch folder anew
# (configuration, accounts, freshly seeded mail) and starts dovecot.
#
# Environment (optional):
#   MAILBACKUP_IMAP_SCRATCH  scratch folder, laid out at each start   (default /tmp/mailbackup-imap)
#   MAILBACKUP_IMAP_STATE    certificate and key, kept between runs   (default /var/lib/mailbackup-imap)
#
# The certificate (CN=localhost, SAN DNS:localhost and IP:127.0.0.1) is signed by a small local CA
# that is made once, added to the system store (update-ca-certificates) and to Mono's (cert-sync),
# so that SslStream.AuthenticateAsClient("localhost") succeeds without a validation callback.
set -euo pipefail

HERE="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
SCRATCH="${MAILBACKUP_IMAP_SCRATCH:-/tmp/mailbackup-imap}"
STATE="${MAILBACKUP_IMAP_STATE:-/var/lib/mailbackup-imap}"
PORT=993
CA_NAME="mailbackup-imap-ca"
SYSTEM_CA="/usr/local/share/ca-certificates/${CA_NAME}.crt"
SEED_TOKEN="me@seed.invalid"   # stands for the account's own address in the seed messages

log() { echo "[imap] $*"; }
die() { echo "[imap] ERROR: $*" >&2; exit 1; }

if [ "$(id -u)" -ne 0 ]; then
    command -v sudo >/dev/null 2>&1 || die "must run as root (installs packages, binds port ${PORT})"
    exec sudo -E bash "${BASH_SOURCE[0]}" "$@"
fi

# ---------------------------------------------------------------------------------------------
# Packages
# ---------------------------------------------------------------------------------------------
pkg_installed() { dpkg-query -W -f='${Status}' "$1" 2>/dev/null | grep -q "install ok installed"; }

install_missing() {
    local missing=() pkg dovecot_new=0
    for pkg in dovecot-imapd openssl ca-certificates ca-certificates-mono; do
        pkg_installed "$pkg" || missing+=("$pkg")
    done
    [ ${#missing[@]} -eq 0 ] && return 0
    pkg_installed dovecot-core || dovecot_new=1
    log "installing ${missing[*]}"
    export DEBIAN_FRONTEND=noninteractive
    apt-get update -qq
    apt-get install -y -qq --no-install-recommends "${missing[@]}" >/dev/null 2>&1 \
        || apt-get install -y --no-install-recommends "${missing[@]}" || die "could not install ${missing[*]}"
    # Debian may start its own dovecot (from /etc/dovecot) on install; it would hold port 993.
    [ "$dovecot_new" -eq 1 ] || return 0
    if [ -d /run/systemd/system ] && command -v systemctl >/dev/null 2>&1; then
        systemctl disable --now dovecot.socket dovecot.service >/dev/null 2>&1 || true
    elif command -v update-rc.d >/dev/null 2>&1; then
        update-rc.d dovecot disable >/dev/null 2>&1 || true
    fi
    if [ -s /run/dovecot/master.pid ] && kill -0 "$(cat /run/dovecot/master.pid)" 2>/dev/null; then
        log "stopping the system dovecot that the package started"
        dovecot -c /etc/dovecot/dovecot.conf stop 2>/dev/null || true
    fi
}

# ---------------------------------------------------------------------------------------------
# State of the server
# ---------------------------------------------------------------------------------------------
# pid of the dovecot master started from our scratch configuration, if it runs
our_master_pid() {
    local pidfile="${SCRATCH}/run/master.pid" pid
    [ -s "$pidfile" ] || return 1
    pid="$(cat "$pidfile")"
    kill -0 "$pid" 2>/dev/null || return 1
    grep -q "dovecot" "/proc/${pid}/comm" 2>/dev/null || return 1
    echo "$pid"
}

# true when something answers an IMAP greeting over TLS on 127.0.0.1:993
answering() {
    { sleep 1; printf 'a LOGOUT\r\n'; sleep 1; } \
        | timeout 8 openssl s_client -connect "127.0.0.1:${PORT}" -crlf -quiet 2>/dev/null \
        | grep -q '^\* OK'
}

print_accounts() {
    echo
    echo "IMAP server up: imaps://127.0.0.1:${PORT} (host name localhost; TLS certificate trusted"
    echo "by the system and Mono; plain-text LOGIN over TLS). Accounts (user / password):"
    local user pass
    while IFS=: read -r user pass _; do
        case "$user" in ''|'#'*) continue ;; esac
        printf '  %-26s %s\n' "$user" "${pass#\{PLAIN\}}"
    done < "${HERE}/users"
    echo "Folders: INBOX, [Gmail]/All Mail, [Gmail]/Drafts, [Gmail]/Important, [Gmail]/Sent Mail,"
    echo "         [Gmail]/Spam, [Gmail]/Starred, [Gmail]/Trash, Projects, Projects/2019, Archive (120 mails)"
    echo "Mail: ${SCRATCH}/mail/<user>/Maildir   log: ${SCRATCH}/dovecot.log   stop: ${HERE}/stop.sh"
}

# ---------------------------------------------------------------------------------------------
# Certificate
# ---------------------------------------------------------------------------------------------
make_certificate() {
    mkdir -p "$STATE"
    chmod 0755 "$STATE"
    if [ -s "${STATE}/ca.crt" ] && [ -s "${STATE}/ca.key" ] && [ -s "${STATE}/localhost.crt" ] \
        && [ -s "${STATE}/localhost.key" ] \
        && openssl verify -CAfile "${STATE}/ca.crt" "${STATE}/localhost.crt" >/dev/null 2>&1 \
        && openssl x509 -checkend 86400 -noout -in "${STATE}/localhost.crt" >/dev/null 2>&1; then
        return 0
    fi
    log "making a local CA and a certificate for localhost in ${STATE}"
    local tmp
    tmp="$(mktemp -d)"
    openssl req -x509 -new -newkey rsa:2048 -nodes -sha256 -days 3650 \
        -keyout "${tmp}/ca.key" -out "${tmp}/ca.crt" \
        -subj "/O=MailBackup tests/CN=MailBackup local test CA" \
        -addext "basicConstraints=critical,CA:TRUE" \
        -addext "keyUsage=critical,keyCertSign,cRLSign" >/dev/null 2>&1
    openssl req -new -newkey rsa:2048 -nodes -sha256 \
        -keyout "${tmp}/localhost.key" -out "${tmp}/localhost.csr" \
        -subj "/O=MailBackup tests/CN=localhost" >/dev/null 2>&1
    printf '%s\n' "basicConstraints=CA:FALSE" \
        "keyUsage=critical,digitalSignature,keyEncipherment" \
        "extendedKeyUsage=serverAuth" \
        "subjectAltName=DNS:localhost,IP:127.0.0.1" > "${tmp}/ext.cnf"
    openssl x509 -req -sha256 -days 3650 -in "${tmp}/localhost.csr" \
        -CA "${tmp}/ca.crt" -CAkey "${tmp}/ca.key" -set_serial "0x$(openssl rand -hex 8)" \
        -extfile "${tmp}/ext.cnf" -out "${tmp}/localhost.crt" >/dev/null 2>&1
    install -m 0600 "${tmp}/ca.key" "${tmp}/localhost.key" "$STATE/"
    install -m 0644 "${tmp}/ca.crt" "${tmp}/localhost.crt" "$STATE/"
    rm -rf "$tmp"
}

# Adds the CA to the system store and Mono's store, once per CA.
trust_certificate() {
    local fp
    fp="$(openssl x509 -noout -fingerprint -sha256 -in "${STATE}/ca.crt")"
    if cmp -s "${STATE}/ca.crt" "$SYSTEM_CA" && [ -s "${STATE}/trusted" ] \
        && [ "$(cat "${STATE}/trusted")" = "$fp" ]; then
        return 0
    fi
    log "trusting the local CA (update-ca-certificates, cert-sync)"
    install -m 0644 "${STATE}/ca.crt" "$SYSTEM_CA"
    update-ca-certificates >/dev/null 2>&1 || die "update-ca-certificates failed"
    if command -v cert-sync >/dev/null 2>&1; then
        cert-sync --quiet /etc/ssl/certs/ca-certificates.crt >/dev/null 2>&1 \
            || cert-sync /etc/ssl/certs/ca-certificates.crt >/dev/null \
            || die "cert-sync failed"
    else
        log "warning: cert-sync (Mono) not found; Mono will not trust the certificate"
    fi
    echo "$fp" > "${STATE}/trusted"
}

# ---------------------------------------------------------------------------------------------
# Scratch folder and mail
# ---------------------------------------------------------------------------------------------
# Epoch seconds of a message's Date header (0 when it has none)
message_epoch() {
    local d
    d="$(sed -n 's/^Date:[[:space:]]*//p;/^\r\{0,1\}$/q' "$1" | head -n 1 | tr -d '\r')"
    date -d "$d" +%s 2>/dev/null || echo 0
}

SEQ=0
# deliver <seed .eml> <maildir folder> <account> [extra flags]
# A name "*.unread.eml" leaves the message unseen (in new/); "*.flagged.eml" sets \Flagged.
deliver() {
    local src="$1" dir="$2" account="$3" extra="${4:-}" base epoch flags="" name target
    base="$(basename "$src")"
    epoch="$(message_epoch "$src")"
    SEQ=$((SEQ + 1))
    name="${epoch}.M${SEQ}P$$.mailbackup-seed"
    case "$base" in *.flagged.eml) flags="F" ;; esac
    flags="$(printf '%s' "${extra}${flags}S" | fold -w1 | sort -u | tr -d '\n')"
    case "$base" in
        *.unread.eml) target="${dir}/new/${name}" ;;
        *) target="${dir}/cur/${name}:2,${flags}" ;;
    esac
    sed "s/${SEED_TOKEN}/${account}/g" "$src" > "$target"
    [ "$epoch" -gt 0 ] && touch -d "@${epoch}" "$target"
    return 0
}

# path of a folder's maildir (INBOX is the Maildir root with LAYOUT=fs)
folder_dir() { if [ "$2" = "INBOX" ]; then echo "$1"; else echo "$1/$2"; fi; }

make_folder() { mkdir -p "$1/cur" "$1/new" "$1/tmp"; }

seed_account() {
    local account="$1" root="${SCRATCH}/mail/$1/Maildir" set folder f dir
    local standard=("INBOX" "[Gmail]/All Mail" "[Gmail]/Drafts" "[Gmail]/Important" "[Gmail]/Sent Mail"
                    "[Gmail]/Spam" "[Gmail]/Starred" "[Gmail]/Trash")
    local folders=("${standard[@]}")
    # folders that the seed holds
    for set in "${HERE}/seed/shared" "${HERE}/seed/${account}"; do
        [ -d "$set" ] || continue
        while IFS= read -r folder; do
            folders+=("${folder#./}")
        done < <(cd "$set" && find . -name '*.eml' -printf '%h\n' | sort -u)
    done
    mapfile -t folders < <(printf '%s\n' "${folders[@]}" | awk '!seen[$0]++')
    for folder in "${folders[@]}"; do make_folder "$(folder_dir "$root" "$folder")"; done

    for set in "${HERE}/seed/shared" "${HERE}/seed/${account}"; do
        [ -d "$set" ] || continue
        while IFS= read -r -d '' f; do
            folder="$(dirname "${f#"$set"/}")"
            dir="$(folder_dir "$root" "$folder")"
            local extra=""
            [ "$folder" = "[Gmail]/Drafts" ] && extra="D"
            deliver "$f" "$dir" "$account" "$extra"
            case "$folder" in
                "[Gmail]/All Mail"|"[Gmail]/Spam"|"[Gmail]/Trash") ;;
                *) deliver "$f" "$(folder_dir "$root" "[Gmail]/All Mail")" "$account" "$extra" ;;
            esac
            case "$(basename "$f")" in
                *.flagged.eml)
                    deliver "$f" "$(folder_dir "$root" "[Gmail]/Starred")" "$account" "$extra"
                    deliver "$f" "$(folder_dir "$root" "[Gmail]/Important")" "$account" "$extra" ;;
            esac
        done < <(find "$set" -name '*.eml' -print0 | sort -z)
    done

    # Archive: more mails than the demo version saves (120), made here rather than kept in seed/
    folders+=("Archive")
    make_folder "${root}/Archive"
    local i
    for i in $(seq 1 120); do
        printf 'From: Archive Bot <archive@example.net>\r\nTo: %s\r\nSubject: Archived message %03d\r\nDate: %s\r\nMessage-ID: <seed-archive-%03d@example.net>\r\n\r\nArchived message number %d.\r\n' \
            "$account" "$i" "$(date -u -R -d "2015-01-01 + ${i} days")" "$i" "$i" \
            > "${root}/Archive/cur/$((1420070400 + i * 86400)).M${i}P$$.mailbackup-seed:2,S"
    done

    # subscribe every folder, so LSUB lists them as LIST does
    printf '%s\n' "${folders[@]}" > "${root}/subscriptions"
}

layout_scratch() {
    log "laying out ${SCRATCH}"
    rm -rf "$SCRATCH"
    mkdir -p "${SCRATCH}/run" "${SCRATCH}/state" "${SCRATCH}/mail"
    chmod 0755 "$SCRATCH"
    sed -e "s#@SCRATCH@#${SCRATCH}#g" -e "s#@STATE@#${STATE}#g" \
        "${HERE}/dovecot.conf" > "${SCRATCH}/dovecot.conf"
    install -m 0644 "${HERE}/users" "${SCRATCH}/users"
    local user
    while IFS=: read -r user _; do
        case "$user" in ''|'#'*) continue ;; esac
        seed_account "$user"
    done < "${HERE}/users"
    chown -R mail:mail "${SCRATCH}/mail"
    find "${SCRATCH}/mail" -type d -exec chmod 0700 {} +
    find "${SCRATCH}/mail" -type f -exec chmod 0600 {} +
}

# ---------------------------------------------------------------------------------------------
# Main
# ---------------------------------------------------------------------------------------------
install_missing
command -v dovecot >/dev/null 2>&1 || die "dovecot is not installed"

make_certificate
trust_certificate

if pid="$(our_master_pid)"; then
    if answering; then
        log "already running (pid ${pid}); mail left as it is"
        print_accounts
        exit 0
    fi
    log "dovecot (pid ${pid}) runs but does not answer; restarting it"
    kill "$pid" 2>/dev/null || true
    for _ in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
    kill -9 "$pid" 2>/dev/null || true
elif answering; then
    die "another server already answers on 127.0.0.1:${PORT}; stop it first (a system dovecot: service dovecot stop)"
fi

layout_scratch
log "starting dovecot -c ${SCRATCH}/dovecot.conf"
MAILBACKUP_IMAP_AUTHFAIL="[AUTHENTICATIONFAILED] Invalid credentials (Failure)" \
    dovecot -c "${SCRATCH}/dovecot.conf" </dev/null >>"${SCRATCH}/dovecot.log" 2>&1 || {
    tail -n 20 "${SCRATCH}/dovecot.log" 2>/dev/null >&2 || true
    die "dovecot did not start"
}
for _ in $(seq 1 15); do
    if answering; then
        print_accounts
        exit 0
    fi
    sleep 1
done
tail -n 20 "${SCRATCH}/dovecot.log" >&2 2>/dev/null || true
die "dovecot does not answer on 127.0.0.1:${PORT}"
