#!/usr/bin/env bash
# Builds and starts the site on this machine: PostgreSQL (database quarimex from
# db/quarimex2013.sql), the SQL Server stand-in, fastcgi-mono-server4 and nginx on 127.0.0.1:8080.
# Installs nothing: the README's install line does. Run it again to restart; --fresh loads the
# database anew.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p run
as_postgres() { if [ "$(id -u)" -eq 0 ]; then runuser -u postgres -- "$@"; else sudo -u postgres "$@"; fi; }

dotnet build quarimex.csproj -nologo -v q
dotnet build stubs/sqlserver/sqlserver.csproj -nologo -v q -o run/sqlserver

pg_ctlcluster "$(ls /etc/postgresql | sort -V | tail -1)" main start 2>/dev/null || true
for i in $(seq 30); do pg_isready -q && break; sleep 1; done
as_postgres psql -tAc "SELECT 1 FROM pg_roles WHERE rolname = '$(id -un)'" | grep -q 1 || as_postgres createuser -s "$(id -un)"
[ "${1:-}" = "--fresh" ] && dropdb --force --if-exists quarimex
if ! psql -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname = 'quarimex'" | grep -q 1; then
  createdb quarimex
  psql -q -v ON_ERROR_STOP=1 -d quarimex -f db/quarimex2013.sql
fi

for f in run/sqlserver.pid run/fastcgi.pid; do [ -f "$f" ] && kill "$(cat "$f")" 2>/dev/null || true; done
[ -f run/nginx.pid ] && nginx -p "$PWD/" -c host/nginx.conf -s quit 2>/dev/null || true
sleep 1

nohup dotnet run/sqlserver/sqlserver.dll web/web.config "Host=/var/run/postgresql;Database=quarimex;Username=$(id -un)" \
  > run/sqlserver.log 2>&1 & echo $! > run/sqlserver.pid
nohup fastcgi-mono-server4 /applications=/:"$PWD/web" /socket=tcp:127.0.0.1:9014 > run/fastcgi.log 2>&1 &
echo $! > run/fastcgi.pid
nginx -p "$PWD/" -c host/nginx.conf

for i in $(seq 60); do
  (exec 3<>/dev/tcp/127.0.0.1/8080 && printf 'GET /quarimex_k_inisal.aspx HTTP/1.0\r\n\r\n' >&3 && grep -q "200 OK" <&3) \
    2>/dev/null && break
  sleep 2
done
echo "http://127.0.0.1:8080/quarimex_k_inisal.aspx"
