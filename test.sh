#!/usr/bin/env bash
# Builds every project and runs all tests: starts MariaDB and loads db/ first (db/start.sh).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
if [ -n "${PMS_DB:-}" ]; then
    export PMS_CONNECTION_STRING="Server=127.0.0.1;Port=3306;Database=$PMS_DB;User ID=pms;Password=pms"
fi
bash db/start.sh
dotnet build PMS.slnx
dotnet test tests/PMSBL.Tests.csproj --no-build | tee /tmp/pms-test.log
sed -n 's/.*Failed: *\([0-9]*\), Passed: *\([0-9]*\),.*/\2 passed, \1 failed/p' /tmp/pms-test.log
