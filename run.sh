#!/usr/bin/env bash
# ./run.sh start : build, start MariaDB and the web server, serve http://127.0.0.1:8080/ until stopped
# ./run.sh test  : the same on a fresh database with the test data, run the tests, stop everything
set -eu
cd "$(dirname "$0")"
root=$PWD
run=$root/.run
db_port=3316
fastcgi_port=9316
sql="mariadb --socket=$run/mysql.sock -u root"
mode=${1:-}
[ "$mode" = start ] || [ "$mode" = test ] || { echo "usage: ./run.sh start|test" >&2; exit 2; }

stop() {
    for pid_file in nginx fastcgi mysql; do
        [ -f "$run/$pid_file.pid" ] && kill "$(cat "$run/$pid_file.pid")" 2>/dev/null || true
    done
    sleep 1
}

wait_for() {
    for _ in $(seq 120); do "$@" >/dev/null 2>&1 && return 0; sleep 0.5; done
    echo "timed out waiting for: $*" >&2; return 1
}

dotnet build lib -c Release --nologo -v q
dotnet build stubs/Telerik.Web.UI -c Release --nologo -v q

mkdir -p "$run"
stop
trap stop EXIT
data=$run/db
[ "$mode" = test ] && data=$run/testdb && rm -rf "$data"
fresh=false
if [ ! -d "$data" ]; then
    mariadb-install-db --user=root --datadir="$data" --auth-root-authentication-method=socket >/dev/null
    fresh=true
fi
mariadbd --user=root --datadir="$data" --socket="$run/mysql.sock" --port=$db_port --bind-address=127.0.0.1 \
    --pid-file="$run/mysql.pid" --log-error="$run/mysql.log" &
wait_for $sql -e "SELECT 1"
if $fresh; then
    $sql -e "CREATE DATABASE clientmodule; CREATE USER 'clientmodule'@'127.0.0.1' IDENTIFIED BY 'clientmodule'; GRANT ALL ON clientmodule.* TO 'clientmodule'@'127.0.0.1';"
    $sql clientmodule < db/schema.sql
    [ "$mode" = test ] && $sql clientmodule < tests/testdata.sql
fi

fastcgi-mono-server4 /applications=/:"$root/src" /socket=tcp:127.0.0.1:$fastcgi_port > "$run/fastcgi.log" 2>&1 &
echo $! > "$run/fastcgi.pid"
nginx -p "$run/" -c "$root/nginx.conf" &
wait_for curl -sf http://127.0.0.1:8080/modules/system/loginPage.aspx

if [ "$mode" = test ]; then
    dotnet test tests --nologo
else
    echo "Serving http://127.0.0.1:8080/modules/system/loginPage.aspx (Ctrl-C stops)"
    wait
fi
