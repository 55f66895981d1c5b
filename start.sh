#!/usr/bin/env bash
# Starts the stand-in Inventor with the CallaZo add-in loaded, and takes its commands on stdin.
# LocalApplicationData (XDG_DATA_HOME under Mono) is build/, where the Brarevel stand-in is built.
here=$(cd "$(dirname "$0")" && pwd)
host="$here/002_CallaZo/bin/Release/net48/InventorHost.exe"
[ -f "$host" ] || dotnet build "$here/CallaZo.slnx" -c Release -nologo -v q || exit 1
export XDG_DATA_HOME="$here/build"
cd "$here" || exit 1
if [ -n "${DISPLAY:-}" ]; then exec mono "$host"; else exec xvfb-run -a mono "$host"; fi
