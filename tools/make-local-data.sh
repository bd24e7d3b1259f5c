#!/usr/bin/env bash
# Makes, on this machine, what the build and the runs read and git does not track:
#  - each database data/Databases/<Name>.db from the SQL seed files in data/Databases/<Name>/ (in name order),
#  - .local/odbc.ini, one ODBC data source per database, served by the SQLite3 driver (ODBCINI points at it),
#  - .local/registry, the registry as Mono keeps it in files (MONO_REGISTRY_PATH points at it), copied from
#    data/Registry with @DATA@ replaced by the data folder's path,
#  - the prompt database where the launcher opens it, <DataPath>\BRIDETRAPrompts.mdb: data/BRIDETRAPrompts.mdb, and
#    data\BRIDETRAPrompts.mdb beside data/, the name the SQLite3 driver is handed here (it keeps the backslash).
# tools/env.sh sets those variables.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
data=$root/data
local=$root/.local
mkdir -p "$local"
exec 9>"$local/.lock"
flock 9

ini=$local/odbc.ini.tmp
: > "$ini"
for dir in "$data"/Databases/*/; do
    name=$(basename "$dir")
    db=$data/Databases/$name.db
    if [ ! -f "$db" ] || [ -n "$(find "$dir" -name '*.sql' -newer "$db")" ] || [ "$dir" -nt "$db" ]; then
        rm -f "$db.tmp"
        cat "$dir"*.sql | sqlite3 -bail "$db.tmp"
        mv "$db.tmp" "$db"
    fi
    printf '[%s]\nDriver = SQLite3\nDatabase = %s\n\n' "$name" "$db" >> "$ini"
done
mv "$ini" "$local/odbc.ini"
ln -sfn Databases/BridetraPrompts.db "$data/BRIDETRAPrompts.mdb"
ln -sfn data/Databases/BridetraPrompts.db "$root/data\\BRIDETRAPrompts.mdb"

rm -rf "$local/registry.tmp"
mkdir -p "$local/registry.tmp"
cp -r "$data/Registry/." "$local/registry.tmp/"
find "$local/registry.tmp" -name values.xml -exec sed -i "s|@DATA@|$data|g" {} +
rm -rf "$local/registry"
mv "$local/registry.tmp" "$local/registry"
