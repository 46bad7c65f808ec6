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
    mkdir -p "$PMS_MAILDIR"/cur "$PMS_MAILDIR"/new "$PMS_MAILDIR"/tmp
    (/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox "$PMS_MAILDIR" >/dev/null 2>&1 &)
    for _ in $(seq 20); do (exec 3<>/dev/tcp/127.0.0.1/2525) 2>/dev/null && break; sleep 0.5; done
fi
dotnet build PMS.slnx
log="${log:-$(mktemp)}"
rc=0
dotnet test tests/PMSBL.Tests.csproj --no-build 2>&1 | tee "$log" || rc=$?
read -r failed passed < <(sed -n 's/.*Failed: *\([0-9]*\), Passed: *\([0-9]*\),.*/\1 \2/p' "$log") || true
echo "${passed:-0} passed, ${failed:-0} failed"
# Mono's test host at times crashes while unloading the test AppDomain, after every result is in
# ("Test Run Aborted"): that run counts when each listed test passed.
if [ "$rc" -ne 0 ] && grep -q "Test Run Aborted" "$log" && [ "${failed:-1}" = 0 ] \
    && [ "${passed:-0}" = "$(dotnet test tests/PMSBL.Tests.csproj --no-build --list-tests | grep -c '^    ')" ]; then
    echo "Every test passed; the test host crashed afterwards, while Mono unloaded its AppDomain."
    rc=0
fi
rm -f tests/mono_crash.*.json
exit "$rc"
