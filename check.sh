#!/bin/bash
# Installs what is missing, builds, starts the database and the GDBox service stand-in, and runs
# all tests under Xvfb. Extra arguments go to the xunit runner (e.g. -class Tests.LicenceTests).
set -e
cd "$(dirname "$0")"
missing=""
for p in mono-complete xvfb libgdal32 libproj-dev gcc; do
    dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing
fi
dotnet build G4M.slnx -v q -nologo

. 002_MSGIS4Mobile/db/db.sh
run=$(mktemp -d /tmp/g4m-test.XXXX)
mkdir -p "$run/gdbox/themes"
echo "g4m/demo;demo" >"$run/gdbox/users.txt"
cp tests/data/*.xsd "$run/gdbox/themes/"
mono stubs/GDBoxService/bin/Debug/net48/GDBoxService.exe 8093 "$run/gdbox" >"$run/gdbox.log" 2>&1 &
gdbox=$!
trap 'kill $gdbox; g4m_db_stop; rm -rf "$run"' EXIT
# Settings, registry and the tests' files stay in this run's folder.
export XDG_CONFIG_HOME=$run/config MONO_REGISTRY_PATH=$run/registry G4M_TESTDIR=$run MONO_IOMAP=all
cd tests/bin/Debug/net48
xvfb-run -a mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe Tests.dll "$@"
