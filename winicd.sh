#!/bin/bash
# bash winicd.sh test: builds WinICD and its tests and runs them; bash winicd.sh start: starts WinICD.
set -e
cd "$(dirname "$0")"
case "$1" in
    test)  xvfb-run -a dotnet test tests/WinICD.Tests.csproj ;;
    start) dotnet build src/WinICD.csproj
           mono src/bin/Debug/net48/WinICD.exe ;;
    *)     echo "usage: bash winicd.sh test|start"; exit 2 ;;
esac
