#!/usr/bin/env bash
# Installs what is missing, builds, starts the site with its database and stand-ins, runs the tests, stops all.
set -e
cd "$(dirname "$0")/.."
trap 'bash scripts/stop.sh' EXIT
bash scripts/start.sh
dotnet test tests/TouchBaseWebSite.Tests -nologo
