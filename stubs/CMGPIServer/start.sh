#!/usr/bin/env bash
# Starts the CMGPI server stand-in (see Program.cs) over HTTPS on localhost with a certificate that this script
# makes and trusts on this machine, so that the client's unchanged HTTPS code trusts it.
# Usage: stubs/CMGPIServer/start.sh [directory file] [port]
#        CERT_ONLY=1 stubs/CMGPIServer/start.sh     makes and trusts the certificate, starts nothing
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
cert="$here/.cert"
if [ ! -f "$cert/localhost.pem" ]; then
  mkdir -p "$cert"
  openssl req -x509 -newkey rsa:2048 -nodes -days 825 -subj "/CN=localhost" -addext "subjectAltName=DNS:localhost" \
    -keyout "$cert/localhost.key" -out "$cert/localhost.pem" 2>/dev/null
fi
if ! cmp -s "$cert/localhost.pem" /usr/local/share/ca-certificates/cmgpi-localhost.crt; then
  cp "$cert/localhost.pem" /usr/local/share/ca-certificates/cmgpi-localhost.crt
  update-ca-certificates >/dev/null
fi
[ "${CERT_ONLY:-}" = 1 ] && exit 0
exec dotnet run --project "$here" -- --directory "$(realpath "${1:-$here/sample-directory.json}")" --port "${2:-8000}" \
  --cert "$cert/localhost.pem" --key "$cert/localhost.key"
