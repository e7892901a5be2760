#!/usr/bin/env bash
# Starts the site on 127.0.0.1:PORT (default 8090) with start.sh (which installs what it lacks and builds),
# builds and runs the tests against it, and stops the site again, also when a test fails.
set -euo pipefail
cd "$(dirname "$0")"
PORT=${PORT:-8090}
mkdir -p .run
setsid ./start.sh "$PORT" > .run/test-site.log 2>&1 &
SITE=$!
trap 'kill -TERM -- -$SITE 2>/dev/null || true' EXIT
until curl -sf -o /dev/null "http://127.0.0.1:$PORT/MF/frmMFSchemeLookup.aspx"; do
    kill -0 $SITE 2>/dev/null || { cat .run/test-site.log; exit 1; }
    sleep 1
done
SITE_URL="http://127.0.0.1:$PORT" dotnet test tests
