#!/usr/bin/env bash
# ./run.sh test: installs what is missing, builds every project and runs all tests.
# ./run.sh start: installs what is missing, builds, loads the databases and serves the site.
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD DATA=$PWD/.data
SOCK=$DATA/mariadb.sock
export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1

install() {
  local need=()
  for p in mono-complete mono-fastcgi-server4 nginx-light mariadb-server sqlite3; do
    dpkg -s $p >/dev/null 2>&1 || need+=($p)
  done
  if [ ${#need[@]} -gt 0 ]; then
    apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q "${need[@]}"
  fi
}

sql() { mariadb --socket=$SOCK -uroot "$@"; }

# MariaDB on 127.0.0.1:3307, with its data in .data/mariadb
start_db() {
  mkdir -p $DATA
  sql -e 'SELECT 1' >/dev/null 2>&1 && return 0
  [ -d $DATA/mariadb/mysql ] || mariadb-install-db --datadir=$DATA/mariadb --auth-root-authentication-method=normal >$DATA/install-db.log
  (mariadbd --user=root --datadir=$DATA/mariadb --socket=$SOCK --port=3307 --bind-address=127.0.0.1 >$DATA/mariadb.log 2>&1 &)
  for i in $(seq 60); do sql -e 'SELECT 1' >/dev/null 2>&1 && return 0; sleep 1; done
  echo "MariaDB did not start: see $DATA/mariadb.log" >&2; return 1
}

# load DATABASE FILE [fresh]: loads FILE into a new DATABASE; an existing one is kept unless fresh
load() {
  [ "${3:-}" = fresh ] && sql -e "DROP DATABASE IF EXISTS $1"
  sql -e "USE $1" 2>/dev/null && return 0
  sql -e "CREATE DATABASE $1 CHARACTER SET utf8mb4"
  sql $1 <$2
}

# serve WEBROOT FASTCGI_PORT HTTP_PORT: the site through fastcgi-mono-server4 behind nginx
serve() {
  local web=$1 conf=$DATA/nginx-$3
  mkdir -p $web/App_Data $conf
  [ -f $web/App_Data/aspnetdb.sqlite ] || sqlite3 $web/App_Data/aspnetdb.sqlite \
    'CREATE TABLE Roles (Rolename TEXT, ApplicationName TEXT); CREATE TABLE UsersInRoles (Username TEXT, Rolename TEXT, ApplicationName TEXT);
     CREATE TABLE Profiles (pId TEXT, Username TEXT, ApplicationName TEXT, IsAnonymous INTEGER, LastActivityDate TEXT, LastUpdatedDate TEXT);
     CREATE TABLE ProfileData (pId TEXT, Profile TEXT, Name TEXT, ValueString TEXT, ValueBinary BLOB);'
  cat >$conf/nginx.conf <<CONF
daemon off; pid $conf/nginx.pid; error_log $conf/error.log;
events {}
http {
  access_log off; client_body_temp_path $conf; fastcgi_temp_path $conf; proxy_temp_path $conf;
  server {
    listen 127.0.0.1:$3; root $web; charset utf-8;
    location / { fastcgi_pass 127.0.0.1:$2; include /etc/nginx/fastcgi_params; fastcgi_param PATH_INFO ""; fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name; }
  }
}
CONF
  (fastcgi-mono-server4 /applications=/:$web /socket=tcp:127.0.0.1:$2 >$conf/fastcgi.log 2>&1 & echo $! >$conf/fastcgi.pid)
  (nginx -c $conf/nginx.conf >$conf/nginx.log 2>&1 &)
  for i in $(seq 120); do
    [ "$(curl -s -o /dev/null -w '%{http_code}' http://127.0.0.1:$3/PSCV_Login.aspx)" = 200 ] && return 0; sleep 1
  done
  echo "the site did not start: see $conf" >&2; return 1
}

stop() {
  local conf=$DATA/nginx-$1
  [ -f $conf/nginx.pid ] && kill $(cat $conf/nginx.pid) 2>/dev/null || true
  [ -f $conf/fastcgi.pid ] && kill $(cat $conf/fastcgi.pid) 2>/dev/null || true
  rm -f $conf/*.pid
}

install
dotnet build Web/Web.csproj -nologo -v q
dotnet build VELBETRA.DataAccess/example/example.csproj -nologo -v q
start_db
case "${1:-}" in
  test)
    load pqqs_test LORRINOR.DataAccess/sql/pqqs.sql fresh
    load velbetra_test VELBETRA.DataAccess/sql/velbetra.sql fresh
    # the tests' site: a copy of Web/ on the test database, ordering open all day
    stop 8081; rm -rf $DATA/web-test; cp -r Web $DATA/web-test; rm -rf $DATA/web-test/App_Data
    sed -i 's/Database=pqqs;/Database=pqqs_test;/; s/"TheLastBookTime" value="[^"]*"/"TheLastBookTime" value="23:59"/' $DATA/web-test/web.config
    trap 'stop 8081' EXIT
    serve $DATA/web-test 9001 8081
    dotnet test tests/Tests.csproj -nologo
    ;;
  start)
    load pqqs LORRINOR.DataAccess/sql/pqqs.sql
    load velbetra VELBETRA.DataAccess/sql/velbetra.sql
    stop 8080; serve $ROOT/Web 9000 8080
    echo "The site is at http://127.0.0.1:8080/ (admin or 1001, password 123456)"
    ;;
  *) echo "usage: $0 test|start" >&2; exit 2 ;;
esac
