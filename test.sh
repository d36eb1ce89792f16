#!/usr/bin/env bash
# Builds the program, its stand-ins and its tests, and runs the tests under Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
gcc -shared -fPIC -o stubs/ptyshim.so stubs/ptyshim.c -ldl
if [ -z "${DISPLAY:-}" ]; then
    Xvfb :77 -screen 0 1024x768x24 -nolisten tcp &
    xvfb_pid=$!
    trap 'kill $xvfb_pid' EXIT
    export DISPLAY=:77
    sleep 1
fi
LD_PRELOAD="$PWD/stubs/ptyshim.so" dotnet test tests/Serial_receive.Tests.csproj
