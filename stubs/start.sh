#!/usr/bin/env bash
# ウィジェットの起動: ビルドし、ポータルの代役が動いていなければ起動し、
# ウィジェットを今のディスプレイに Mono で起動する。二度目の起動は動いているほうに表示を頼んで終わる。
set -e
cd "$(dirname "$0")/.."
PORT=${PORTAL_PORT:-8080}
BIN=src/bin/Debug/net48
dotnet build -v q -nologo ESTARTWidget.slnx >&2
if ! (exec 3<>/dev/tcp/127.0.0.1/$PORT) 2>/dev/null; then
	nohup mono stubs/Portal/bin/Debug/net48/Portal.exe $PORT stubs/Portal/www > "${TMPDIR:-/tmp}/portal.log" 2>&1 &
	sleep 2
fi
# Program.Main の二重起動チェックがプロセス名で見つけられるよう、プログラム名の Mono で起動する
[ -x $BIN/ESTARTWidget ] || cp /usr/bin/mono-sgen $BIN/ESTARTWidget
export http_proxy=http://127.0.0.1:$PORT MONO_IOMAP=all
exec $BIN/ESTARTWidget $BIN/ESTARTWidget.exe
