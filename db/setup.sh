#!/usr/bin/env bash
# Installs the Firebird 3.0 server if it is missing, starts it on 127.0.0.1:3050 if it is not
# running, and makes the database publine_mobile and its user appuser anew from publine_mobile.sql.
# Run as root; safe to run again.
set -euo pipefail
cd "$(dirname "$0")"
if [ ! -x /usr/sbin/fbguard ] || ! command -v isql-fb >/dev/null; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y firebird3.0-server firebird3.0-utils
fi
if ! pgrep -x firebird >/dev/null; then
  mkdir -p /run/firebird3.0
  chown firebird:firebird /run/firebird3.0
  su -s /bin/sh firebird -c "/usr/sbin/fbguard -daemon -forever"
fi
for i in $(seq 30); do (echo > /dev/tcp/127.0.0.1/3050) 2>/dev/null && break; sleep 1; done

fisier=/var/lib/firebird/3.0/data/publine_mobile.fdb
grep -q '^publine_mobile *=' /etc/firebird/3.0/databases.conf ||
  echo "publine_mobile = $fisier" >> /etc/firebird/3.0/databases.conf
set -a; . /etc/firebird/3.0/SYSDBA.password; set +a
if [ -f "$fisier" ]; then echo 'DROP DATABASE;' | isql-fb -q -b localhost:publine_mobile; fi
{
  echo "CREATE DATABASE 'localhost:publine_mobile' DEFAULT CHARACTER SET UTF8;"
  echo "CREATE OR ALTER USER appuser PASSWORD 'PASSWORD_PLACEHOLDER';"
  echo "COMMIT;"
  cat publine_mobile.sql
} | isql-fb -q -b
echo "publine_mobile is ready on 127.0.0.1:3050"
