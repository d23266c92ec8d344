#!/usr/bin/env bash
# Runs a command beside the lens stand-in: makes a virtual serial line with socat, starts the
# stand-in (stubs/Lens) on its far end, and exports
#   LENS_PORT     the port that the viewer picks (default /dev/ttyUSB90; set it to change),
#   LENS_STANDIN  the stand-in's exe, for tests that start a lens of their own,
#   LD_PRELOAD    the library (stubs/ptyioctl) that lets Mono open a pseudo-terminal.
# Stand-in options go before a "--": bash stubs/with-lens.sh --type-name Other -- CMD ...
# On exit it stops only the processes that it started.
set -u
here=$(cd "$(dirname "$0")" && pwd)
out="$here/bin"

lens_options=()
if [[ " $* " == *" -- "* ]]; then
  while [ "$1" != "--" ]; do lens_options+=("$1"); shift; done
  shift
fi

mkdir -p "$out"
gcc -shared -fPIC -o "$out/ptyioctl.so" "$here/ptyioctl/ptyioctl.c" -ldl || exit 1
dotnet build "$here/Lens/LensStandIn.csproj" -nologo -v q -o "$out/lens" > "$out/build.log" || { cat "$out/build.log"; exit 1; }

export LENS_PORT=${LENS_PORT:-/dev/ttyUSB90}
end=$(mktemp -u /tmp/lens-end.XXXXXX)
socat pty,raw,echo=0,link="$LENS_PORT" pty,raw,echo=0,link="$end" &
socat_pid=$!
lens_pid=
stop() { kill $lens_pid $socat_pid 2>/dev/null; wait $lens_pid $socat_pid 2>/dev/null; }
trap stop EXIT

for _ in $(seq 50); do [ -e "$LENS_PORT" ] && [ -e "$end" ] && break; sleep 0.1; done
mono "$out/lens/LensStandIn.exe" --port "$end" "${lens_options[@]}" > "$out/lens.log" 2>&1 &
lens_pid=$!
for _ in $(seq 200); do grep -q ready "$out/lens.log" && break; sleep 0.1; done
grep -q ready "$out/lens.log" || { echo "the lens stand-in did not start:"; cat "$out/lens.log"; exit 1; }

export LENS_STANDIN="$out/lens/LensStandIn.exe"
export LD_PRELOAD="$out/ptyioctl.so${LD_PRELOAD:+:$LD_PRELOAD}"
"$@"
