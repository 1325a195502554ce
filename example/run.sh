#!/bin/bash
# The start: builds everything, starts the content server stand-in on this machine and plays an
# event script (default example/demo.txt) in the host, then stops the server.
set -e
cd "$(dirname "$0")/.."
dotnet build VRPlayer.slnx -v q -nologo > /dev/null
export CONTENT_SERVER=${CONTENT_SERVER:-http://127.0.0.1:8089}
export PHONE_VIDEO_DIR=${PHONE_VIDEO_DIR:-$PWD/example/phone}
export IOS_DEVICE_DIR=${IOS_DEVICE_DIR:-$PWD/example/device}
dotnet stubs/server/bin/Debug/net10.0/ContentServer.dll > /dev/null &
server=$!
trap 'kill $server' EXIT
sleep 1
dotnet example/bin/Debug/net10.0/Host.dll "${1:-example/demo.txt}"
