#!/usr/bin/env bash
# Starts the program as a user runs it: the servers' stand-in (stubs/Backend, HTTPS on
# 127.0.0.1:443 for every outside host the code names) and the app on http://127.0.0.1:5000
# (APP_URL moves it). Needs root for /etc/hosts and port 443. Ctrl+C stops both.
set -euo pipefail
cd "$(dirname "$0")"
root=$(pwd)
app_url=${APP_URL:-http://127.0.0.1:5000}
hosts="api.shop.example api.toolbox.example api.tools-portal.example api.shopapp.example api.contoso.example api.storefront.example api.toolstore.example chatbot.shop.example tts.service.example tts.speechservice.example pomo-media.example brsapi.ir cdn.jsdelivr.net api.backend.example"

# The code's outside hosts resolve to this machine.
for h in $hosts; do
  grep -qE "^127\.0\.0\.1([[:space:]].*)?[[:space:]]$h([[:space:]]|\$)" /etc/hosts || echo "127.0.0.1 $h" >> /etc/hosts
done

[ "${NO_BUILD:-}" = 1 ] || dotnet build SynoTia.sln -v q -nologo

pids=()
trap 'kill "${pids[@]}" 2>/dev/null || true' EXIT INT TERM
mkdir -p stubs/Backend/.run
rm -f stubs/Backend/.run/cert.pem
(cd stubs/Backend && exec dotnet bin/Debug/net10.0/Backend.dll) & pids+=($!)
for _ in $(seq 1 120); do
  [ -s stubs/Backend/.run/cert.pem ] && curl -s -o /dev/null --cacert stubs/Backend/.run/cert.pem https://api.shop.example/GetCategory && break
  sleep 0.5
done

(cd src && SSL_CERT_FILE="$root/stubs/Backend/.run/cert.pem" exec dotnet bin/Debug/net10.0/SynoTia.dll --urls "$app_url") & pids+=($!)
wait -n "${pids[@]}"
