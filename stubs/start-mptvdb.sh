#!/usr/bin/env bash
# Stand-in for the TV server's database: installs Debian's mariadb-server when missing, starts it
# on 127.0.0.1:3306, makes the login channelimporter/channelimporter and loads mptvdb.sql.
set -eu
cd "$(dirname "$0")"
if ! dpkg -s mariadb-server >/dev/null 2>&1; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi
if ! mysqladmin ping >/dev/null 2>&1; then
    service mariadb start >/dev/null
fi
for i in $(seq 30); do mysqladmin ping >/dev/null 2>&1 && break; sleep 1; done
mysql <<'SQL'
CREATE USER IF NOT EXISTS 'channelimporter'@'localhost' IDENTIFIED BY 'channelimporter';
CREATE USER IF NOT EXISTS 'channelimporter'@'127.0.0.1' IDENTIFIED BY 'channelimporter';
GRANT ALL ON mptvdb.* TO 'channelimporter'@'localhost';
GRANT ALL ON mptvdb.* TO 'channelimporter'@'127.0.0.1';
SQL
mysql < mptvdb.sql
echo "mptvdb ready: server=127.0.0.1;database=mptvdb;uid=channelimporter;password=channelimporter"
