#!/usr/bin/env bash
# Test run: installs and starts MariaDB when needed, loads the schema into it, builds the program and runs the tests.
set -euo pipefail
cd "$(dirname "$0")/.."

if ! command -v mysqld_safe >/dev/null; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server
fi
if ! mariadb -e "SELECT 1" >/dev/null 2>&1; then
    mkdir -p /run/mysqld
    chown mysql:mysql /run/mysqld
    (mysqld_safe --user=mysql >/dev/null 2>&1 &)
    for _ in $(seq 60); do mariadb -e "SELECT 1" >/dev/null 2>&1 && break; sleep 1; done
fi

mariadb -e "DROP DATABASE IF EXISTS tournament_main"
mariadb < src/Database/Turnierverwaltung.sql
mariadb -e "CREATE USER IF NOT EXISTS 'tournament_user'@'127.0.0.1' IDENTIFIED BY 'tournament_test';
            GRANT ALL ON tournament_main.* TO 'tournament_user'@'127.0.0.1';"
export TURNIERVERWALTUNG_DB="Server=127.0.0.1;Port=3306;Database=tournament_main;UID=tournament_user;Password=tournament_test;SslMode=Disabled"

dotnet build src/Turnierverwaltung.csproj
dotnet test tests/Turnierverwaltung.Tests
