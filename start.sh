#!/usr/bin/env bash
# Starts the program: the game server stand-in (once, in the background, on 127.0.0.1:${GAME_PORT:-5080};
# it keeps the accounts for as long as it runs, as the game's server would), then the Player, which reads
# its commands from standard input. Arguments go to the Player (the preview tools).
set -euo pipefail
dir=$(cd "$(dirname "$0")" && pwd)
port=${GAME_PORT:-5080}
dotnet build "$dir/Game.sln" -v q -nologo > /dev/null
if ! (exec 3<> "/dev/tcp/127.0.0.1/$port") 2> /dev/null; then
	GAME_PORT=$port nohup dotnet "$dir/stubs/GameServer/bin/Debug/net10.0/GameServer.dll" > "${TMPDIR:-/tmp}/gameserver-$port.log" 2>&1 &
	for _ in $(seq 100); do
		(exec 3<> "/dev/tcp/127.0.0.1/$port") 2> /dev/null && break
		sleep 0.1
	done
fi
GAME_SERVER=127.0.0.1:$port exec dotnet "$dir/stubs/Player/bin/Debug/net10.0/Player.dll" "$@"
