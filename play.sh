#!/usr/bin/env bash
# Starts the server stand-in on loopback and the player beside it; the game reaches the server
# through the http_proxy setting. Typed commands go to the player on standard input.
set -euo pipefail
cd "$(dirname "$0")"
PORT="${PORT:-8088}"
dotnet build Transporters.slnx -v q -nologo >/dev/null
mono stubs/BackendServer/bin/Debug/net48/BackendServer.exe "$PORT" &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
sleep 1
http_proxy="http://127.0.0.1:$PORT" mono player/bin/Debug/net48/Player.exe "$@"
