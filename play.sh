#!/usr/bin/env bash
# Starts the stand-in game server unless one already answers at GAME_SERVER, then the game.
# Typed commands come from standard input.
set -euo pipefail
cd "$(dirname "$0")"
export GAME_SERVER="${GAME_SERVER:-http://127.0.0.1:5080}"
export GAME_DATA="${GAME_DATA:-$PWD/.gamedata}"
hostport="${GAME_SERVER#*://}"
answers() { (exec 3<>"/dev/tcp/${hostport%:*}/${hostport##*:}") 2>/dev/null; }
dotnet build start/Start.csproj -v q -nologo >&2
if ! answers; then
  dotnet build stubs/GameServer/GameServer.csproj -v q -nologo >&2
  dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll --urls "$GAME_SERVER" >/dev/null &
  server=$!
  trap 'kill $server' EXIT
  for _ in $(seq 50); do answers && break; sleep 0.2; done
fi
dotnet start/bin/Debug/net10.0/Start.dll
