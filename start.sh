#!/bin/bash
# Starts what the example needs (MariaDB with the schema, the ODBC data source, the GDBox service
# stand-in), then the host, example/Host.exe, under xvfb-run when there is no display. Its files
# (the design file, the service's data, the shadow and image folders) are in $G4M_RUN, by default
# ~/g4m-example. Arguments go to Host.exe: "old" for the old sync window, "licence" for the
# licence check.
set -e
cd "$(dirname "$0")"
G4M_RUN=${G4M_RUN:-$HOME/g4m-example}
. ./env.sh
# First start: the settings the example needs.
settings=${XDG_CONFIG_HOME:-$HOME/.config}/MSGIS4Mobile/Settings.xml
if [ ! -f "$settings" ]; then
    mkdir -p "$(dirname "$settings")" "$G4M_RUN/shadow" "$G4M_RUN/images"
    cat >"$settings" <<EOT
<settings>
  <setting key="USTNDB" value="G4M" />
  <setting key="shdwFldr" value="$G4M_RUN/shadow" />
  <setting key="imageFolder" value="$G4M_RUN/images" />
  <setting key="uid" value="g4m/demo" />
  <setting key="pwd" value="demo" />
</settings>
EOT
fi
if [ -n "$DISPLAY" ]; then
    mono example/bin/Debug/net48/Host.exe "$@" "$G4M_RUN/example.dgn"
else
    xvfb-run -a -s "-screen 0 1024x768x24" mono example/bin/Debug/net48/Host.exe "$@" "$G4M_RUN/example.dgn"
fi
