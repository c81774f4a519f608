#!/bin/bash
# bash winicd.sh test: builds WinICD and its tests and runs them; bash winicd.sh start: starts WinICD.
# Both first start the ICD web service stand-in (stubs/) on localhost:8731 and stop it at the end.
set -e
cd "$(dirname "$0")"
case "$1" in
    test|start) ;;
    *) echo "usage: bash winicd.sh test|start"; exit 2 ;;
esac
mkdir -p stubs/bin
mcs -r:System.Web -out:stubs/bin/IcdHost.exe stubs/Host.cs
mono stubs/bin/IcdHost.exe &
trap "kill $!" EXIT
# The first request compiles icd.asmx.
for i in $(seq 60); do
    curl -sf -o /dev/null http://localhost:8731/icd1.0/icd.asmx && break
    sleep 1
done
if [ "$1" = test ]; then
    xvfb-run -a dotnet test tests/WinICD.Tests.csproj
else
    dotnet build src/WinICD.csproj
    mono src/bin/Debug/net48/WinICD.exe
fi
