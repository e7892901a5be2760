#!/usr/bin/env bash
# Installs what the site needs, builds it, creates the MF database when missing, and serves the scheme
# lookup on 127.0.0.1:PORT (default 8080) with mono-fastcgi-server4 (on PORT+1) behind nginx, in the
# foreground until stopped.
set -euo pipefail
cd "$(dirname "$0")"
PORT=${1:-8080}
ROOT=$PWD/src
RUN=$PWD/.run/$PORT
missing=""
for p in mono-devel mono-fastcgi-server4 nginx-light libmono-sqlite4.0-cil sqlite3; do
    dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing
fi
dotnet build src -v q -nologo
[ -f src/App_Data/MF.db ] || sqlite3 src/App_Data/MF.db < src/App_Data/MF.sql
mkdir -p "$RUN"
cat > "$RUN/nginx.conf" <<CONF
daemon off;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
    access_log off;
    client_body_temp_path $RUN/body; fastcgi_temp_path $RUN/fastcgi; proxy_temp_path $RUN/proxy;
    uwsgi_temp_path $RUN/uwsgi; scgi_temp_path $RUN/scgi;
    server {
        listen 127.0.0.1:$PORT;
        root $ROOT;
        location / {
            fastcgi_pass 127.0.0.1:$((PORT + 1));
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$ROOT" /socket=tcp:127.0.0.1:$((PORT + 1)) &
FASTCGI=$!
nginx -p "$RUN" -c "$RUN/nginx.conf" &
NGINX=$!
trap 'kill $FASTCGI $NGINX 2>/dev/null || true' EXIT
trap 'exit 0' INT TERM
echo "Serving http://127.0.0.1:$PORT/MF/frmMFSchemeLookup.aspx (Ctrl+C stops)"
wait
