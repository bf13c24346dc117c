#!/bin/sh
# Builds MultiMonitorControler and the stand-ins of stubs/, then starts the program on them
# (./run.sh) or runs the tests (./run.sh test). See README.md.
set -e
cd "$(dirname "$0")"
root="$PWD"
export MONO_IOMAP=all PATH="$root/stubs/bin:$PATH"
# Without a display, the program and the tests run on a virtual one.
xrun() { if [ -n "$DISPLAY" ]; then "$@"; else xvfb-run -a -s "-screen 0 1280x1024x24" "$@"; fi; }
if [ "$1" = test ]; then
    dotnet build tests -nologo -v q
    make -s -C stubs OUT="$root/tests/bin/Debug/net48"
    cd tests/bin/Debug/net48
    # Two monitors, as the multi-monitor jobs need.
    xvfb-run -a -s "+xinerama -screen 0 1280x1024x24 -screen 1 1280x1024x24" mono xunit.console.exe MultiMonitorControler.Tests.dll -noshadow -parallel none
else
    dotnet build src/MultiMonitorControler.csproj -nologo -v q
    make -s -C stubs
    # The stand-ins keep the machine's state here; a new folder starts from the seed.
    export MMC_STATE="${MMC_STATE:-$root/state}"
    mkdir -p "$MMC_STATE"
    [ -e "$MMC_STATE/devices" ] || cp stubs/seed/* "$MMC_STATE/"
    cd src/bin/Debug/net48
    xrun mono MultiMonitorControler.exe
fi
