#!/usr/bin/env bash
# Sets up and runs the Academics site on this machine.
#   ./run.sh test    install what is missing, start MariaDB, load the schema, build, start Apache, run the tests
#   ./run.sh start   the same setup, then leaves the site running and prints its URL
set -euo pipefail
top=$(cd "$(dirname "$0")" && pwd)
site=${ACADEMICS_SITE_DIR:-/var/www/academics}
run=${ACADEMICS_RUN_DIR:-/tmp/academics-apache}
export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1

packages="apache2 libapache2-mod-mono mono-apache-server4 mono-complete mariadb-server"
missing=$(for p in $packages; do dpkg -s "$p" >/dev/null 2>&1 || echo "$p"; done)
if [ -n "$missing" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi
[ -f "$top/node_modules/jquery/dist/jquery.min.js" ] || (cd "$top" && npm install --no-audit --no-fund --silent)

# MariaDB on 127.0.0.1, database and user "academics", schema loaded
if ! mysqladmin ping >/dev/null 2>&1; then
    mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
    (mysqld_safe --bind-address=127.0.0.1 >/dev/null 2>&1 &)
    for i in $(seq 60); do mysqladmin ping >/dev/null 2>&1 && break; sleep 1; done
fi
[ "${1:-start}" != test ] || mysql -e "DROP DATABASE IF EXISTS academics"
mysql -e "CREATE DATABASE IF NOT EXISTS academics; CREATE USER IF NOT EXISTS 'academics'@'127.0.0.1' IDENTIFIED BY 'academics'; GRANT ALL ON academics.* TO 'academics'@'127.0.0.1';"
mysql academics < "$top/db/schema.sql"

# Build, then serve a copy that www-data can read
dotnet build "$top/src/Academics.csproj" -nologo -v q -clp:ErrorsOnly
if [ -f "$run/apache.pid" ]; then apache2 -f "$run/apache.conf" -k stop || true; sleep 2; fi
# the site's own mono server, started with the run folder's socket (stopping Apache leaves it running)
pkill -f "mod-mono-server4.exe --filename $run/mod_mono_server" || true
rm -rf "$site" "$run" && mkdir -p "$site" "$run"
cp -a "$top/src/." "$site/" && rm -rf "$site/obj"
# folders the pages write to
mkdir -p "$site/tmpAttachments" "$site/Resources" "$site/TempPhotos" "$site/db/flv" "$site/db/xml"
chown -R www-data:www-data "$site" "$run"
sed "s|@SITE@|$site|g; s|@RUN@|$run|g" "$top/host/apache.conf" > "$run/apache.conf"
apache2 -f "$run/apache.conf" -k start
for i in $(seq 120); do
    [ "$(curl -s -o /dev/null -w '%{http_code}' http://127.0.0.1:8080/Default.aspx)" = 200 ] && break; sleep 1
done

case "${1:-start}" in
    test) dotnet test "$top/tests/AcademicsTests.csproj" -nologo ;;
    *) echo "The site runs at http://127.0.0.1:8080/Default.aspx" ;;
esac
