#!/usr/bin/env bash
# Starts SyriFen: builds it and the SQL Server stand-in, starts the stand-in on 127.0.0.1,14330 if it is
# not running, lays out the Diogene sample the first time (in $SYRIFEN_HOME, default ~/.syrifen), then
# runs SyriFen.exe under Mono with the arguments given.  usage: ./run.sh [/export|/restore|/import|/backup [SERVER DATABASE]]
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
home=${SYRIFEN_HOME:-$HOME/.syrifen}
port=14330
dotnet build -nologo -v q "$root/src" >&2
dotnet build -nologo -v q "$root/stubs/SqlServer" >&2
sqlexe=$root/stubs/SqlServer/bin/Debug/net48/SqlServer.exe

if ! (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null; then
  [ -d "$home/sql" ] || bash "$root/stubs/Diogene/layout.sh" "$home" $port "$sqlexe"
  nohup mono "$sqlexe" --port $port --data "$home/sql" > "$home/sqlserver.log" 2>&1 &
  for i in $(seq 1 50); do grep -q listening "$home/sqlserver.log" && break; sleep 0.2; done
fi

cat <<INFO
SQL Server stand-in: 127.0.0.1,$port   login: sa   password: Diogene3!   (log: $home/sqlserver.log)
Diogene server folders: version 3 $home/v3   version 2 $home/v2
Create / update scripts: $root/stubs/Diogene/create.sql   $root/stubs/Diogene/update.sql
INFO
cd "$root/src/bin/Debug/net48"
exec mono SyriFen.exe "$@"
