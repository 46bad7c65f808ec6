#!/usr/bin/env bash
# Builds every project and runs all tests: starts MariaDB and loads db/ first (db/start.sh).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
if [ -n "${PMS_DB:-}" ]; then
    export PMS_CONNECTION_STRING="Server=127.0.0.1;Port=3306;Database=$PMS_DB;User ID=pms;Password=pms"
fi
bash db/start.sh
# The mail host: a local SMTP server keeping each message as a file in $PMS_MAILDIR.
export PMS_MAILDIR="${PMS_MAILDIR:-/tmp/pms-mail}"
if ! (exec 3<>/dev/tcp/127.0.0.1/2525) 2>/dev/null; then
    mkdir -p "$PMS_MAILDIR"
    (/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox "$PMS_MAILDIR" >/dev/null 2>&1 &)
    for _ in $(seq 20); do (exec 3<>/dev/tcp/127.0.0.1/2525) 2>/dev/null && break; sleep 0.5; done
fi
dotnet build PMS.slnx
log="${log:-$(mktemp)}"
dotnet test tests/PMSBL.Tests.csproj --no-build | tee "$log"
sed -n 's/.*Failed: *\([0-9]*\), Passed: *\([0-9]*\),.*/\2 passed, \1 failed/p' "$log"
