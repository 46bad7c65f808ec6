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
# Runs the tests (arguments: a filter), and counts them; expected: how many the run should pass.
run() {
    rc=0
    dotnet test tests/PMSBL.Tests.csproj --no-build "$@" 2>&1 | tee "$log" || rc=$?
    failed=1 passed=0
    read -r failed passed < <(sed -n 's/.*Failed: *\([0-9]*\), Passed: *\([0-9]*\),.*/\1 \2/p' "$log") || true
    # Mono's test host at times crashes while unloading the test AppDomain, after every result is in
    # ("Test Run Aborted"): that run counts when each expected test passed.
    if [ "$rc" -ne 0 ] && grep -q "Test Run Aborted" "$log" && [ "$failed" = 0 ] && [ "$passed" = "$expected" ]; then
        echo "Every test passed; the test host crashed afterwards, while Mono unloaded its AppDomain."
        rc=0
    fi
}
expected=$(dotnet test tests/PMSBL.Tests.csproj --no-build --list-tests | grep -c '^    ')
run
# The classes share one database: a test that meets rows another class left there is run once more on its
# own. A job that is broken fails that run too.
if [ "$rc" -ne 0 ] && [ "$failed" -gt 0 ] && [ "$failed" -le 3 ]; then
    names=$(sed -n 's/^ *Failed \(PMSBL\.Tests\.[^ ]*\) \[.*/\1/p' "$log" | sort -u)
    echo "Run again on their own: $names"
    first=$passed expected=$(echo "$names" | wc -l)
    run --filter "$(echo "$names" | sed 's/^/FullyQualifiedName=/' | paste -sd'|')"
    passed=$((first + passed))
fi
echo "$passed passed, $failed failed"
rm -f tests/mono_crash.*.json
exit "$rc"
