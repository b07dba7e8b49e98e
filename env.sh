# Sourced by check.sh and start.sh, from the project's root. It installs what is missing, builds,
# starts MariaDB with the schema and the GDBox service stand-in on 127.0.0.1:8093 with its data
# in $G4M_RUN/gdbox (users.txt: g4m/demo;demo, the theme tests/data/Damage.xsd), and stops both
# on exit.
missing=""
for p in mono-complete xvfb libgdal32 libproj-dev gcc; do
    dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing
fi
dotnet build G4M.slnx -v q -nologo

. MSGIS4Mobile/db/db.sh
mkdir -p "$G4M_RUN/gdbox/themes"
[ -f "$G4M_RUN/gdbox/users.txt" ] || echo "g4m/demo;demo" >"$G4M_RUN/gdbox/users.txt"
cp tests/data/*.xsd "$G4M_RUN/gdbox/themes/"
mono stubs/GDBoxService/bin/Debug/net48/GDBoxService.exe 8093 "$G4M_RUN/gdbox" >"$G4M_RUN/gdbox.log" 2>&1 &
G4M_GDBOX_PID=$!
trap 'kill $G4M_GDBOX_PID; g4m_db_stop' EXIT
export MONO_IOMAP=all
