#!/usr/bin/env bash
# Starts the app the way a phone would, here: the server stand-ins in the background, then the
# device stand-in, which reads the user's commands from standard input.
set -euo pipefail
root="$(cd "$(dirname "$0")/.." && pwd)"
dotnet build "$root/stubs/Servers/Servers.csproj" -v q -nologo >&2
dotnet build "$root/stubs/Device/Device.csproj" -v q -nologo >&2
log="$(mktemp)"
dotnet "$root/stubs/Servers/bin/Debug/net10.0/Servers.dll" < <(tail -f /dev/null) > "$log" 2>&1 &
servers=$!
trap 'kill $servers 2>/dev/null || true; rm -f "$log"' EXIT
for _ in $(seq 1 100); do
  grep -q "stand-ins ready" "$log" && break
  kill -0 $servers 2>/dev/null || { cat "$log" >&2; exit 1; }
  sleep 0.2
done
dotnet "$root/stubs/Device/bin/Debug/net10.0/Device.dll"
