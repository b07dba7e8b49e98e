# Source this (". MSGIS4Mobile/db/db.sh"): it starts the add-in's database and data source.
# - installs mariadb-server, unixodbc and odbc-mariadb with apt-get when missing (as root);
# - starts mariadbd as a plain background process, data in ${G4M_DBDIR:-/tmp/g4m-db} (outside
#   the repo, socket inside it, 127.0.0.1:3306), or reuses the one already running there;
# - recreates database g4m from schema.sql (user g4m, password g4m) and exports ODBCINI.
# Afterwards: G4M_DB_PID is the server's PID, g4m_db_stop shuts it down. Returns non-zero on failure.

if [ -n "${BASH_SOURCE:-}" ]; then G4M_DBSRC=$(cd "$(dirname "$BASH_SOURCE")" && pwd)
else G4M_DBSRC=$(cd MSGIS4Mobile/db 2>/dev/null && pwd); fi
G4M_DBDIR=${G4M_DBDIR:-/tmp/g4m-db}
G4M_DBSOCK=$G4M_DBDIR/s.sock

g4m_db_sql() { mariadb --no-defaults -S "$G4M_DBSOCK" -uroot "$@"; }
g4m_db_ping() { mariadb-admin --no-defaults -S "$G4M_DBSOCK" -uroot ping >/dev/null 2>&1; }

g4m_db_stop() {
    mariadb-admin --no-defaults -S "$G4M_DBSOCK" -uroot shutdown 2>/dev/null \
        || { [ -n "${G4M_DB_PID:-}" ] && kill "$G4M_DB_PID" 2>/dev/null; }
    G4M_DB_PID=
}

g4m_db_start() {
    local missing="" p sudo="" i
    for p in mariadb-server unixodbc odbc-mariadb; do
        dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
    done
    if [ -n "$missing" ]; then
        [ "$(id -u)" = 0 ] || sudo=sudo
        echo "db.sh: installing$missing" >&2
        $sudo apt-get update -qq && DEBIAN_FRONTEND=noninteractive $sudo apt-get install -y -qq $missing >&2 \
            || { echo "db.sh: apt-get install failed" >&2; return 1; }
        # The package may have started its own service on port 3306; ours takes its place.
        [ -x /etc/init.d/mariadb ] && $sudo /etc/init.d/mariadb stop >/dev/null 2>&1
    fi

    if ! g4m_db_ping; then
        mkdir -p "$G4M_DBDIR" || return 1
        if [ ! -d "$G4M_DBDIR/mysql" ]; then
            mariadb-install-db --user=root --datadir="$G4M_DBDIR" --auth-root-authentication-method=normal \
                >"$G4M_DBDIR/install.log" 2>&1 || { cat "$G4M_DBDIR/install.log" >&2; return 1; }
        fi
        mariadbd --no-defaults --user=root --datadir="$G4M_DBDIR" --socket="$G4M_DBSOCK" --port=3306 \
            --bind-address=127.0.0.1 --pid-file="$G4M_DBDIR/mariadbd.pid" >"$G4M_DBDIR/mariadbd.log" 2>&1 &
        i=0
        until g4m_db_ping; do
            i=$((i + 1))
            if [ $i -gt 60 ]; then echo "db.sh: mariadbd did not answer" >&2; tail -20 "$G4M_DBDIR/mariadbd.log" >&2; return 1; fi
            sleep 0.5
        done
    fi
    G4M_DB_PID=$(cat "$G4M_DBDIR/mariadbd.pid" 2>/dev/null)

    # A clean schema on every start.
    g4m_db_sql -e "drop database if exists g4m; create database g4m character set utf8mb4;
        create user if not exists 'g4m'@'localhost' identified by 'g4m';
        create user if not exists 'g4m'@'%' identified by 'g4m';
        grant all on g4m.* to 'g4m'@'localhost'; grant all on g4m.* to 'g4m'@'%';" \
        && g4m_db_sql g4m <"$G4M_DBSRC/schema.sql" || { echo "db.sh: loading schema.sql failed" >&2; return 1; }

    ODBCINI=$G4M_DBSRC/odbc.ini
    export ODBCINI G4M_DB_PID
}

g4m_db_start
