#!/usr/bin/env bash
# Starts the app against the back office stand-in: stubs/Servidor on 127.0.0.1:$PORTA, then the
# phone (stubs/Aparelho) pointed at it; touches come from standard input. Stops the server after.
set -euo pipefail
cd "$(dirname "$0")/.."
PORTA=${PORTA:-5180}
dotnet build WelsaNia.sln -v q -nologo >/dev/null
dotnet stubs/Servidor/bin/Debug/net10.0/Servidor.dll --urls "http://127.0.0.1:$PORTA" >/dev/null 2>&1 &
SERVIDOR=$!
trap 'kill $SERVIDOR 2>/dev/null || true' EXIT
for _ in $(seq 100); do
  curl -sf "http://127.0.0.1:$PORTA/exemplo/testehttp.html" >/dev/null && break
  sleep 0.2
done
WELSANIA_SERVIDOR="http://127.0.0.1:$PORTA" WELSANIA_SERVIDOR_LOJA="http://127.0.0.1:$PORTA" \
  dotnet stubs/Aparelho/bin/Debug/net10.0/Aparelho.dll
