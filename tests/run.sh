#!/usr/bin/env bash
# Builds the program, then uses it as a user does: each test starts the built exe under Xvfb,
# presses its buttons, answers its dialogs and checks what the run changed. Prints a line a test
# and "N passed, N failed" last; exits non-zero when any failed.
set -u
[ -n "${DISPLAY:-}" ] || exec xvfb-run -a -s "-screen 0 1024x768x24" bash "$0" "$@"
tests=$(cd "$(dirname "$0")" && pwd)
bin="$tests/../src/bin/Debug/net48"
export MONO_IOMAP=all
dotnet build "$tests/../src" -nologo -v q || exit 1
passed=0 failed=0

# Starts the exe in the folder $1 and waits for its window: sets pid and form. Mono keeps the
# file dialog's last folder under HOME, so each test gives it its own.
start() {
    (cd "$1" && HOME=$t exec mono UpdateDB_WC.exe >/dev/null 2>&1) &
    pid=$!
    form=
    for _ in $(seq 60); do
        form=$(xwininfo -root -children | grep -F '"Обновление от версии ' | awk '{print $1}')
        [ -n "$form" ] && return
        sleep 0.5
    done
    why="$why; no window"
    return 1
}

# Records a failed check: $1 what, $2 what came, $3 what was wanted.
expect() {
    [ "$2" = "$3" ] || why="$why; $1: got '$2', wanted '$3'"
}

# Runs the test function $2 under the name $1, then ends the program and removes what it made.
run() {
    why= pid= t=$(mktemp -d)
    chmod 755 "$t"
    "$2"
    [ -z "$pid" ] || { kill "$pid"; wait "$pid"; } 2>/dev/null
    rm -rf "$t"
    if [ -z "$why" ]; then
        echo "PASS $1"; passed=$((passed + 1))
    else
        echo "FAIL $1$why"; failed=$((failed + 1))
    fi
}

test_start() {
    start "$bin" || return
    expect title "$(xwininfo -root -children | grep -cF '"Обновление от версии 1 до 2":')" 1
}

run "the window opens with the versions of App.config in its title" test_start

echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
