#!/usr/bin/env bash
# Starts CalraNor: fastcgi-mono-server4 serving src/CalraNor, and nginx in front of it on 127.0.0.1:$PORT
# (default 8080). Builds first when the build output is missing; creates the database from
# Models/Model.sql when it is missing. Ctrl-C stops both.
set -eu
root=$(cd "$(dirname "$0")" && pwd)
app=${CALRANOR_APP:-$root/src/CalraNor}
port=${PORT:-8080}
[ -f "$app/bin/CalraNor.dll" ] || dotnet build "$root/CalraNor.slnx"
mkdir -p "$app/App_Data" "$app/files"
[ -f "$app/App_Data/hostel.db" ] || sqlite3 "$app/App_Data/hostel.db" < "$app/Models/Model.sql"
run=$(mktemp -d)
sed -e "s|@RUN@|$run|g" -e "s|@PORT@|$port|g" -e "s|@APP@|$app|g" "$root/nginx.conf" > "$run/nginx.conf"
fastcgi-mono-server4 /applications=/:"$app" /socket=unix:"$run/fastcgi.sock" &
fcgi=$!
nginx -c "$run/nginx.conf" &
web=$!
trap 'kill $fcgi $web 2>/dev/null; wait; rm -rf "$run"' EXIT INT TERM
echo "CalraNor: http://127.0.0.1:$port/"
wait
