#!/bin/sh
# Builds the stand-in for the Access (Jet) ODBC driver (jetodbc.c beside this script: Jet SQL handed
# on to Debian's SQLite ODBC driver) and registers it with unixODBC under the Access driver's name.
# Needs gcc, unixodbc, unixodbc-dev and libsqliteodbc; run as root (writes /usr/local/lib and
# /etc/odbcinst.ini). Running it again replaces the earlier build and registration.
# Threading=2 makes unixODBC serialize the calls on one connection (with no entry it serializes none):
# the SQLite driver, unlike Access's, is not safe for two threads on one connection, and Mono's
# finalizer thread frees the program's statements while its UI thread goes on using the connection.
set -e
cd "$(dirname "$0")"
SQLITE_ODBC=$(dpkg -L libsqliteodbc | grep '/libsqlite3odbc\.so$' | head -n 1)
[ -n "$SQLITE_ODBC" ] || { echo "libsqlite3odbc.so not found: apt-get install libsqliteodbc" >&2; exit 1; }
DIR=/usr/local/lib/jetodbc
mkdir -p "$DIR"
gcc -O2 -Wall -shared -fPIC -DSQLITE_ODBC="\"$SQLITE_ODBC\"" -o "$DIR/libjetodbc.so" jetodbc.c -ldl
printf '[Microsoft Access Driver (*.mdb)]\nDescription=Jet SQL over SQLite (stand-in for the Access driver)\nDriver=%s\nThreading=2\n' \
	"$DIR/libjetodbc.so" > "$DIR/odbcinst.ini"
odbcinst -i -d -r -f "$DIR/odbcinst.ini" >/dev/null
echo "registered: Microsoft Access Driver (*.mdb) -> $DIR/libjetodbc.so over $SQLITE_ODBC"
