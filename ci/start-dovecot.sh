#!/bin/bash
# Starts the test IMAP server (dovecot) on 127.0.0.1:10143, user tester / secret, empty mailbox.
# Safe to run again: a previous instance of this config is stopped first.
set -e
here="$(cd "$(dirname "$0")" && pwd)"
conf="$here/dovecot/dovecot.conf"
root=/tmp/cymefen-dovecot
port=10143

if ! command -v dovecot >/dev/null; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq dovecot-imapd >/dev/null
fi

if [ -f "$root/run/master.pid" ]; then
    dovecot -c "$conf" stop 2>/dev/null || true
    for i in $(seq 50); do
        [ -f "$root/run/master.pid" ] && kill -0 "$(cat "$root/run/master.pid")" 2>/dev/null || break
        sleep 0.1
    done
fi
rm -rf "$root"
mkdir -p "$root/mail" "$root/state"
cp "$here/dovecot/users" "$root/users"
chown nobody:nogroup "$root/mail"
dovecot -c "$conf"

for i in $(seq 100); do
    if timeout 1 bash -c "exec 3<>/dev/tcp/127.0.0.1/$port && head -c 4 <&3" 2>/dev/null | grep -q '^\* OK'; then
        echo "dovecot listening on 127.0.0.1:$port"
        exit 0
    fi
    sleep 0.1
done
echo "dovecot did not answer on 127.0.0.1:$port; log:" >&2
cat "$root/dovecot.log" >&2 || true
exit 1
