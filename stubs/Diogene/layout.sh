#!/usr/bin/env bash
# Lays out the Diogene server stand-in (stubs/Diogene) in DIR for the SQL Server stand-in on PORT:
#   DIR/sql  the SQL Server stand-in's data folder: admin database DIOGENE_ADM, companies ZALMERO_00001, SAI_00002
#   DIR/v3   a version-3 server folder (AppCfg.sys naming DIOGENE_ADM)
#   DIR/v2   a version-2 server folder (EosCfg.mdt, a Jet file for the Jet stand-in)
# Run it before the SQL Server stand-in is started on DIR/sql.  usage: layout.sh DIR PORT SQLSERVER_EXE
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
dir=$1; server="127.0.0.1,$2"; exe=$3
mkdir -p "$dir/sql" "$dir/v3" "$dir/v2"
run() { mono "$exe" --data "$dir/sql" --script "$@"; }

sed "s/@@SERVER@@/$server/g" "$here/admin.sql" > "$dir/admin.sql"
run "$dir/admin.sql"
for db in ZALMERO_00001 SAI_00002; do
  printf 'CREATE DATABASE %s\nGO\n' "$db" > "$dir/create_$db.sql"
  run "$dir/create_$db.sql"
  run "$here/create.sql" --database "$db"
done
run "$here/companies.sql"
rm -f "$dir"/admin.sql "$dir"/create_*.sql

printf 'SQLServer=%s\nSQLDBName=DIOGENE_ADM\nSQLUser=sa\nSQLPassw=)l}!hbp6S\n' "$server" > "$dir/v3/AppCfg.sys"

rm -f "$dir/v2/EosCfg.mdt"
{ cat "$here/EosCfg.mdt.sql"; cat <<SQL
INSERT INTO SRV_DBMS VALUES ('0001', 1, 'Contabilita ZALMERO', 1, '', '$server', 'sa', 'Diogene3!', 'ZALMERO_00001', '2024-01-01 00:00:00');
INSERT INTO SRV_DBMS VALUES ('0002', 1, 'Contabilita SAI', 1, '', '$server', 'sa', 'Diogene3!', 'SAI_00002', '2024-01-01 00:00:00');
INSERT INTO SRV_Aziende VALUES ('AZ01', 'ZALMERO SRL', '', 'AA00001', '0001', 0, '2024-01-01 00:00:00');
INSERT INTO SRV_Aziende VALUES ('AZ02', 'SAI SPA', '', 'SA00002', '0002', 0, '2024-01-01 00:00:00');
SQL
} | sqlite3 "$dir/v2/EosCfg.mdt"
