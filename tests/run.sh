#!/usr/bin/env bash
# Builds, then runs the updater as a user would, in fresh folders.
cd "$(dirname "$0")/.." && dotnet build src -nologo -v q || exit 1
exe=$PWD/src/bin/Debug/net48/UNotepad_Updater.exe new=$PWD/stubs/UNotepad/bin/Debug/net48/UNotepad.exe
pass=0 fail=0
check() { if eval "$2"; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL: $1"; fi; }
update() { (cd "$1" && MONO_IOMAP=all "${@:2}" mono "$exe") > "$1/out"; }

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

# a UNotepad that the updater may see but not kill (run as another user)
c=$(mktemp -d); chmod 777 "$c"; cp "$(command -v sleep)" "$c/UNotepad"; "$c/UNotepad" 60 & p3=$!
update "$c" timeout 30 setpriv --reuid nobody --regid nogroup --clear-groups --inh-caps +sys_ptrace --ambient-caps +sys_ptrace
check "installs when killing is denied" 'cmp -s "$c/UNotepad.exe" "$new"'
kill $p3

echo "$pass passed, $fail failed"
[ $fail = 0 ]
