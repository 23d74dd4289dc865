#!/usr/bin/env bash
# Stops what scripts/start.sh started.
cd "$(dirname "$0")/.."
DATA=$PWD/.data
[ -f "$DATA/nginx.pid" ] && nginx -c "$DATA/nginx.conf" -s stop 2>/dev/null
for p in mono instamojo cashfree; do
  [ -f "$DATA/$p.pid" ] && { pkill -P "$(cat "$DATA/$p.pid")" 2>/dev/null; kill "$(cat "$DATA/$p.pid")" 2>/dev/null; rm -f "$DATA/$p.pid"; }
done
pkill -f "fastcgi-mono-server4.exe /applications=/:$PWD/src" 2>/dev/null
[ -S "$DATA/mysql/mysql.sock" ] && mysqladmin --socket="$DATA/mysql/mysql.sock" -uroot shutdown 2>/dev/null
true
