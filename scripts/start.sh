#!/usr/bin/env bash
# Starts MariaDB with db/schema.sql, the gateway stand-ins from stubs/ and the site (Mono FastCGI behind nginx).
set -e
cd "$(dirname "$0")/.."
ROOT=$PWD
DATA=$ROOT/.data
bash scripts/stop.sh >/dev/null 2>&1 || true
bash scripts/install.sh
dotnet build src/TouchBaseWebSite.csproj -nologo -v q
mkdir -p "$DATA/logs"

# MariaDB, on 127.0.0.1:3380 with a data folder of its own
if [ ! -d "$DATA/mysql/mysql" ]; then
  mkdir -p "$DATA/mysql" && chown mysql:mysql "$DATA/mysql"
  mysql_install_db --user=mysql --datadir="$DATA/mysql" --auth-root-authentication-method=normal >"$DATA/logs/mysql_install.log"
fi
mysqld_safe --user=mysql --datadir="$DATA/mysql" --socket="$DATA/mysql/mysql.sock" --pid-file="$DATA/mysql/mysql.pid" \
  --port=3380 --bind-address=127.0.0.1 --log-error="$DATA/mysql/error.log" >/dev/null 2>&1 &
for i in $(seq 60); do mysqladmin --socket="$DATA/mysql/mysql.sock" -uroot ping >/dev/null 2>&1 && break; sleep 1; done
mysql --socket="$DATA/mysql/mysql.sock" -uroot <<SQL
DROP DATABASE IF EXISTS touchbase;
CREATE DATABASE touchbase CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'touchbase'@'127.0.0.1' IDENTIFIED BY 'touchbase';
GRANT ALL ON touchbase.* TO 'touchbase'@'127.0.0.1';
SQL
mysql --socket="$DATA/mysql/mysql.sock" -uroot touchbase <db/schema.sql

# The gateway stand-ins
[ -f stubs/instamojo/server.py ] && { python3 stubs/instamojo/server.py --port 8481 --client-id touchbase-client --client-secret touchbase-secret >"$DATA/logs/instamojo.log" 2>&1 & echo $! >"$DATA/instamojo.pid"; }
[ -f stubs/cashfree/server.py ] && { python3 stubs/cashfree/server.py --port 8482 --client-id cf-client --client-secret cf-secret >"$DATA/logs/cashfree.log" 2>&1 & echo $! >"$DATA/cashfree.pid"; }

# The site: Mono's FastCGI server on 127.0.0.1:9480, nginx on 127.0.0.1:8480
(cd src && MONO_IOMAP=all exec fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:9480 >"$DATA/logs/mono.log" 2>&1) &
echo $! >"$DATA/mono.pid"
cat >"$DATA/nginx.conf" <<NGINX
user root;
pid $DATA/nginx.pid;
error_log $DATA/logs/nginx-error.log;
events {}
http {
  access_log $DATA/logs/nginx-access.log;
  client_body_temp_path $DATA/nginx-body;
  server {
    listen 127.0.0.1:8480;
    root $ROOT/src;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:9480;
    }
  }
}
NGINX
nginx -c "$DATA/nginx.conf"
for i in $(seq 90); do curl -sf -o /dev/null -m 60 http://127.0.0.1:8480/index.aspx && break; sleep 1; done
echo "Site: http://127.0.0.1:8480/index.aspx"
