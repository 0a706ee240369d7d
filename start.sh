#!/usr/bin/env bash
# Builds the site, starts MariaDB with the WebAdmin schema, fastcgi-mono-server4 on src/ and nginx in front of it.
# Running it again restarts the site.
set -e
cd "$(dirname "$0")"
dotnet build src
service mariadb start
mysql < src/App_Data/WebAdmin.sql
pkill -f fastcgi-mono-server4 || true
nohup fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 > fastcgi.log 2>&1 &
nginx -p "$PWD/" -c stubs/nginx.conf -s reload 2> /dev/null || nginx -p "$PWD/" -c stubs/nginx.conf
echo "Site: http://localhost:8080/SSOLogoutRequest.aspx"
