#!/bin/bash
# Installs what is missing, builds, starts the database and the GDBox service stand-in, and runs
# all tests under Xvfb. Extra arguments go to the xunit runner (e.g. -class Tests.LicenceTests).
set -e
cd "$(dirname "$0")"
G4M_RUN=$(mktemp -d /tmp/g4m-test.XXXX)
. ./env.sh
trap 'kill $G4M_GDBOX_PID; g4m_db_stop; rm -rf "$G4M_RUN"' EXIT
# Settings, registry and the tests' files stay in this run's folder.
export XDG_CONFIG_HOME=$G4M_RUN/config MONO_REGISTRY_PATH=$G4M_RUN/registry G4M_TESTDIR=$G4M_RUN
cd tests/bin/Debug/net48
xvfb-run -a mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe Tests.dll "$@"
