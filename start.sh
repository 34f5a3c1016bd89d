#!/usr/bin/env bash
# Installs what this machine lacks, builds the dashboard, and starts it on http://127.0.0.1:8080/
# with what it needs on 127.0.0.1: MariaDB (db/), the SQL Server stand-in (stubs/SqlServer), an SMTP
# server that prints what arrives (run/smtp.log), fastcgi-mono-server4 and nginx.
# `bash start.sh stop` stops what it started, by the pids it recorded in run/.
set -e
cd "$(dirname "$0")"
top=$PWD run=$PWD/run

stop() {
    for f in "$run"/*.pid; do
        [ -f "$f" ] || continue
        pid=$(cat "$f"); rm -f "$f"
        kill "$pid" 2>/dev/null || continue
        for i in $(seq 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
    done
}
stop
[ "$1" = stop ] && exit 0
mkdir -p "$run"

packages="curl mono-complete mono-fastcgi-server4 nginx-light libmono-microsoft-web-infrastructure1.0-cil mariadb-server"
missing=$(for p in $packages; do dpkg -s "$p" >/dev/null 2>&1 || echo "$p"; done)
if [ -n "$missing" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi

dotnet build -v q -nologo src/WebDashboard.csproj
dotnet build -v q -nologo -o "$run/sqlserver" stubs/SqlServer/SqlServer.csproj

# MariaDB on 127.0.0.1:3307, its own datadir; db/ is loaded at every start.
if [ ! -d "$run/mariadb" ]; then
    mariadb-install-db --user=root --datadir="$run/mariadb" --auth-root-authentication-method=normal >/dev/null 2>&1
fi
mariadbd --user=root --datadir="$run/mariadb" --socket="$run/mariadb.sock" --pid-file="$run/mariadb.pid" \
    --port=3307 --bind-address=127.0.0.1 --character-set-server=utf8mb4 >"$run/mariadb.log" 2>&1 &
for i in $(seq 100); do mariadb-admin --socket="$run/mariadb.sock" -uroot ping >/dev/null 2>&1 && break; sleep 0.2; done
cat db/tables.sql db/procedures.sql | mariadb --socket="$run/mariadb.sock" -uroot

dotnet "$run/sqlserver/SqlServer.dll" 14330 "Server=127.0.0.1;Port=3307;User ID=root;Database=dashboard" >"$run/sqlserver.log" 2>&1 &
echo $! >"$run/sqlserver.pid"

python3 -u -m smtpd -n -c DebuggingServer 127.0.0.1:2525 >"$run/smtp.log" 2>&1 &
echo $! >"$run/smtp.pid"

LANG=C.UTF-8 MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$top/src" /socket=tcp:127.0.0.1:9000 >"$run/fastcgi.log" 2>&1 &
echo $! >"$run/fastcgi.pid"

cat >"$run/nginx.conf" <<CONF
pid $run/nginx.pid;
error_log $run/nginx.log;
events {}
http {
    access_log off;
    client_body_temp_path $run/nginx-body;
    server {
        listen 127.0.0.1:8080;
        root $top/src;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
CONF
nginx -c "$run/nginx.conf"

for i in $(seq 150); do
    [ "$(curl -s -o /dev/null -w '%{http_code}' http://127.0.0.1:8080/)" = 302 ] && break; sleep 1
done
echo "The dashboard is at http://127.0.0.1:8080/"
