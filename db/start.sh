#!/usr/bin/env bash
# Starts MariaDB on 127.0.0.1:3306 (with a data folder of its own in .db/ when none is running),
# then loads db/tables.sql and every db/procedures/*.sql into an emptied database, "pms" or $PMS_DB.
set -euo pipefail
root="$(cd "$(dirname "$0")/.." && pwd)"
data="$root/.db"
sock="$data/mysqld.sock"
db="${PMS_DB:-pms}"
client() { mariadb -h127.0.0.1 -P3306 -upms -ppms "$@"; }
if ! mariadb-admin -h127.0.0.1 -P3306 -upms -ppms ping >/dev/null 2>&1; then
    if [ ! -d "$data/mysql" ]; then
        mkdir -p "$data"
        mariadb-install-db --user=root --datadir="$data" --auth-root-authentication-method=socket >/dev/null
    fi
    (mariadbd --user=root --datadir="$data" --socket="$sock" --port=3306 --bind-address=127.0.0.1 \
        --pid-file="$data/mysqld.pid" --log-error="$data/error.log" >/dev/null 2>&1 &)
    for _ in $(seq 60); do mariadb-admin --socket="$sock" -uroot ping >/dev/null 2>&1 && break; sleep 1; done
    # The test server's one user, pms, may create and drop the test databases.
    mariadb --socket="$sock" -uroot <<SQL
CREATE USER IF NOT EXISTS 'pms'@'127.0.0.1' IDENTIFIED BY 'pms';
CREATE USER IF NOT EXISTS 'pms'@'localhost' IDENTIFIED BY 'pms';
GRANT ALL ON *.* TO 'pms'@'127.0.0.1' WITH GRANT OPTION;
GRANT ALL ON *.* TO 'pms'@'localhost' WITH GRANT OPTION;
SQL
fi
client -e "DROP DATABASE IF EXISTS $db; CREATE DATABASE $db CHARACTER SET utf8mb4;"
client "$db" < "$root/db/tables.sql"
for f in "$root"/db/procedures/*.sql; do client "$db" < "$f"; done
# The second database that SqlHelper.GetDataTablerussia reads ("PMSConnectionStringRussia"): <db>_russia, loaded alike.
client -e "DROP DATABASE IF EXISTS ${db}_russia; CREATE DATABASE ${db}_russia CHARACTER SET utf8mb4;"
client "${db}_russia" < "$root/db/tables.sql"
for f in "$root"/db/procedures/*.sql; do client "${db}_russia" < "$f"; done
