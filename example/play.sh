#!/usr/bin/env bash
# Starts the game server stand-in on 127.0.0.1, then the player; player arguments pass through ([SCENE] [--frames N]),
# and player commands are read from standard input. The server keeps its state in $GAME_SERVER_DATA (default: game-server.json
# beside the player's data folder) and runs its clock $GAME_SERVER_DAYS whole days ahead (default 0).
set -euo pipefail
cd "$(dirname "$0")/.."
port=${PORT:-8642}
data=${PLAYER_DATA:-${TMPDIR:-/tmp}/player}
server_data=${GAME_SERVER_DATA:-$(dirname "$data")/game-server.json}
mkdir -p "$(dirname "$data")" "$(dirname "$server_data")"
dotnet build example/Player.csproj -v q -nologo >/dev/null
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo >/dev/null
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" --data "$server_data" \
	--days "${GAME_SERVER_DAYS:-0}" >/dev/null &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
GAME_SERVER_URL="http://127.0.0.1:$port/" dotnet example/bin/Debug/net10.0/Player.dll "$@"
