#!/bin/bash
# Builds, starts the stand-in elnonex web service on 127.0.0.1:8931, runs the example against it,
# and stops the server when the example ends.
set -e
cd "$(dirname "$0")/.."
dotnet build -v q -nologo -clp:NoSummary example/example.csproj
dotnet build -v q -nologo -clp:NoSummary stubs/ElnonexService/ElnonexService.csproj
mono stubs/ElnonexService/bin/Debug/net48/ElnonexService.exe 8931 &
trap 'kill $!' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/8931) 2>/dev/null; do sleep 0.2; done
MONO_IOMAP=all mono example/bin/Debug/net48/example.exe
