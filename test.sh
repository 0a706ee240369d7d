#!/usr/bin/env bash
# Tests the SSO logout job over HTTP: the page, WebAdmin, the endpoint stand-in and the log.
cd "$(dirname "$0")"
bash start.sh > /dev/null || exit 1
url=http://localhost:8080/SSOLogoutRequest.aspx
log=src/App_Data/ErrorLog.log
pass=0
fail=0
check() { if grep -qF -- "$2" "$3"; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL: $1"; fi; }
links() { mysql WebAdmin -e "DELETE FROM tbl_SSOLogOutUrl; INSERT INTO tbl_SSOLogOutUrl VALUES $1"; }
get() { : > endpoints.log; : > $log; curl -s -o /dev/null -w '%{http_code}' -G "$url" "$@" > answer.log; }
sent() { check "$1: endpoint a" "GET /a?u=u1&s=s%201&p=P1 " endpoints.log; check "$1: endpoint b" "GET /b/u1/s%201/P1 " endpoints.log; }
for i in $(seq 60); do curl -sf -o /dev/null "$url" && break; sleep 2; done
links "('http://localhost:8081/a?u={UserID}&s={SessionId}&p={Product}'), ('http://localhost:8081/b/{UserID}/{SessionId}/{Product}')"
q='UserId=u1&GroupId=g1&SessionId=s 1&Product=P1'

get --data-urlencode UserId=u1 -d GroupId=g1 --data-urlencode 'SessionId=s 1' -d Product=P1
sent plain
check "plain: request logged, session masked" "Request: Product=P1&UserId=u1&GroupId=g1&SessionId=***" $log
check "plain: url logged, session masked" "Request Logout Url: http://localhost:8081/a?u=u1&s=***&p=P1" $log

get -d Mode=1 --data-urlencode "enct=$(printf %s "$q" | base64 -w0)"
sent Mode=1

key=$(sed -n 's/.*"WAVE_API_KEY" value="\([^"]*\)".*/\1/p' src/Web.config)
hex=$(printf %s "$key" | md5sum | cut -c1-32)
get -d Mode=2 --data-urlencode "enct=$(printf %s "$q" | openssl enc -des-ede -K "$hex" -nosalt -base64 -A)"
sent Mode=2

get -d Mode=1 --data-urlencode 'enct=not base64!'
check "bad base64: page answers" 200 answer.log
if [ -s endpoints.log ]; then fail=$((fail + 1)); echo "FAIL: bad base64: an endpoint was called"; else pass=$((pass + 1)); fi

links "('http://localhost:8089/refused'), ('http://localhost:8081/b/{UserID}')"
get -d UserId=u1
check "refused: page answers" 200 answer.log
check "refused: error logged" "SSOLogoutRequest.aspx | SSOLogoutRequest:  | " $log
check "refused: next endpoint called" "GET /b/u1 " endpoints.log

echo "$pass passed, $fail failed"
[ "$fail" -eq 0 ]
