#!/usr/bin/env bash
# Starts LiMA NG on this machine: builds, starts the backend stand-in (stubs/Server) on
# 127.0.0.1:5080 (where 005's Assets/LiMA-NG-Config.xml points the app) in the background, waits for
# it, then runs the launcher (stubs/Launcher) in the foreground: it prints the screen and takes typed
# touches (tap, type, pick, press, scan, back, screen, quit). The server stops when the launcher ends.
# The device's storage is ./device (env LIMANG_DEVICE_DIR); the server's log is device/server.log.
set -euo pipefail
root="$(cd "$(dirname "$0")" && pwd)"
cd "$root"
export LIMANG_DEVICE_DIR="${LIMANG_DEVICE_DIR:-$root/device}"
mkdir -p "$LIMANG_DEVICE_DIR"

dotnet build stubs/Server/Server.csproj -nologo -v q -clp:NoSummary
dotnet build stubs/Launcher/Launcher.csproj -nologo -v q -clp:NoSummary

dotnet stubs/Server/bin/Debug/net10.0/LiMANG.StubServer.dll --port 5080 > "$LIMANG_DEVICE_DIR/server.log" 2>&1 &
server=$!
trap 'kill "$server" 2>/dev/null || true; wait "$server" 2>/dev/null || true' EXIT

for attempt in $(seq 1 150); do
    if (echo > /dev/tcp/127.0.0.1/5080) 2>/dev/null; then
        break
    fi
    if ! kill -0 "$server" 2>/dev/null; then
        echo "the server stand-in did not start (see $LIMANG_DEVICE_DIR/server.log)" >&2
        exit 1
    fi
    sleep 0.2
done

dotnet stubs/Launcher/bin/Debug/net10.0/LiMANG.Launcher.dll
