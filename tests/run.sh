#!/usr/bin/env bash
# Builds, then runs the updater as a user would, in fresh folders.
cd "$(dirname "$0")/.." && dotnet build src -nologo -v q || exit 1
exe=$PWD/src/bin/Debug/net48/UNotepad_Updater.exe new=$PWD/stubs/UNotepad/bin/Debug/net48/UNotepad.exe
pass=0 fail=0
check() { if eval "$2"; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL: $1"; fi; }
update() { (cd "$1" && MONO_IOMAP=all mono "$exe") > "$1/out"; }

# an old UNotepad.exe and two running processes named UNotepad
a=$(mktemp -d); echo old > "$a/UNotepad.exe"; cp "$(command -v sleep)" "$a/UNotepad"
"$a/UNotepad" 30 & p1=$!; "$a/UNotepad" 30 & p2=$!
update "$a"
wait $p1; k=$?; wait $p2; k=$k$?
check "both UNotepad processes closed" '[ $k = 137137 ]'
check "old UNotepad.exe replaced" 'cmp -s "$a/UNotepad.exe" "$new"'
check "new UNotepad started in its folder" 'grep -qx "UNotepad started in $a" "$a/out"'

# no UNotepad.exe yet
b=$(mktemp -d); update "$b"
check "UNotepad.exe written" 'cmp -s "$b/UNotepad.exe" "$new"'

echo "$pass passed, $fail failed"
[ $fail = 0 ]
