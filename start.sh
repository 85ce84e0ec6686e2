#!/bin/sh
# Builds the page and serves it at http://127.0.0.1:8080/Counter.aspx until nginx ends.
cd "$(dirname "$0")" && dotnet build src || exit 1
mkdir -p logs
fastcgi-mono-server4 /applications=/:"$PWD"/src/ /socket=tcp:127.0.0.1:9000 &
fastcgi=$!
nginx -p "$PWD" -c nginx.conf -e logs/error.log
kill $fastcgi; wait
