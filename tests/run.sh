#!/usr/bin/env bash
# Builds the program, then uses it as a user does: each test starts the built exe under Xvfb,
# presses its buttons, answers its dialogs and checks what the run changed. Prints a line a test
# and "N passed, N failed" last; exits non-zero when any failed.
set -u
[ -n "${DISPLAY:-}" ] || exec xvfb-run -a -s "-screen 0 1024x768x24" bash "$0" "$@"
tests=$(cd "$(dirname "$0")" && pwd)
bin="$tests/../src/bin/Debug/net48"
fixture="$tests/fixture"
export MONO_IOMAP=all
dotnet build "$tests/../src" -nologo -v q || exit 1
passed=0 failed=0

# Starts the exe in the folder $1, with LANG=$culture when culture is set, and waits for its
# window: sets pid and form. Mono keeps the file dialog's last folder under HOME, so each test
# gives it its own.
start() {
    (cd "$1" && HOME=$t exec env ${culture:+LANG=$culture} mono UpdateDB_WC.exe >/dev/null 2>&1) &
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

# Clicks the middle of the $2-th (from the top, default first) window named $1.
press() {
    local x y w h
    read -r x y w h < <(xwininfo -root -tree 2>/dev/null | grep -F "\"$1\":" \
        | sed -E 's/.* ([0-9]+)x([0-9]+)\+[-0-9]+\+[-0-9]+ +\+([-0-9]+)\+([-0-9]+)$/\3 \4 \1 \2/' \
        | sort -k2n | sed -n "${2:-1}p")
    [ -n "${h:-}" ] && xdotool mousemove $((x + w / 2)) $((y + h / 2)) click 1
}

# Chooses the file $2 through the $1-th "..." button (1: the database, 2: the program).
choose() {
    press ... "$1"
    for _ in $(seq 40); do xwininfo -root -children | grep -qF '"Open":' && break; sleep 0.5; done
    xdotool type --delay 10 "$2"
    xdotool key Return
    for _ in $(seq 40); do xwininfo -root -children | grep -qF '"Open":' || break; sleep 0.5; done
}

# The shown top-level windows other than the form: the message boxes.
boxes() {
    local w
    for w in $(xwininfo -root -children | awk '$1 ~ /^0x/ {print $1}'); do
        [ "$w" != "$form" ] && xwininfo -id "$w" 2>/dev/null | grep -q IsViewable && echo "$w"
    done
}

# Presses OK on each message box until none shows for 6 seconds, or 10 have shown; sets shown
# to their count.
answer() {
    local quiet=0 box
    shown=0
    while [ $quiet -lt 12 ] && [ $shown -lt 10 ]; do
        box=$(boxes | head -n 1)
        if [ -n "$box" ]; then
            press OK
            shown=$((shown + 1)) quiet=0
            for _ in $(seq 20); do xwininfo -id "$box" 2>/dev/null | grep -q IsViewable || break; sleep 0.5; done
        else
            quiet=$((quiet + 1))
            sleep 0.5
        fi
    done
}

# Makes in the test's folder t an update package (pkg) beside a program folder (prog, with its
# reports folder rep under /) and a database (db) at BASEVERSION $1, or without BASEVERSION
# when $1 is empty; $2 and $3, when given, are the package's versions in place of 1 and 2. Then
# starts the exe in the package.
setup() {
    pkg=$t/pkg prog=$t/$(basename "$t") rep=/_Delphin/Repfiles/$(basename "$t") db=$t/db/base.gdb
    mkdir -p "$pkg"/{scripts,zero,lib,reports,archive/{lib,db,reports}} "$prog" "$rep" "$t/db"
    chmod 777 "$t/db"
    cp "$bin"/* "$pkg"
    sed -i "s/connectionString=\"1\" providerName=\"2\"/connectionString=\"${2:-1}\" providerName=\"${3:-2}\"/" "$pkg/UpdateDB_WC.exe.config"
    cp "$fixture/zero.sql" "$pkg/zero"
    cp "$fixture/upgrade.sql" "$pkg/scripts"
    echo new > "$pkg/lib/prog.exe"
    echo old > "$prog/prog.exe"
    echo new > "$pkg/reports/report.fr3"
    echo old > "$rep/report.fr3"
    {
        echo "create database 'localhost:$db' user 'SYSDBA' password 'masterkey' default character set WIN1251;"
        cat "$fixture/base.sql"
        [ -z "$1" ] || { cat "$fixture/zero.sql"; echo "update BASEVERSION set VERSION = $1; commit;"; }
    } | isql-fb -q
    start "$pkg"
}

# The single value that the query $1 gives in the database.
query() {
    printf 'set list on;\n%s;\n' "$1" | isql-fb -q -user SYSDBA -password masterkey "localhost:$db" | awk 'NF {print $NF}'
}

# Chooses the database and the program, presses "Обновление" and answers every box.
update() {
    choose 1 "$db"
    choose 2 "$prog/prog.exe"
    press Обновление
    answer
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
    rm -rf "$t" "/_Delphin/Repfiles/$(basename "$t")"
    rmdir /_Delphin/Repfiles /_Delphin 2>/dev/null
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

test_refusal() {
    setup 1 || return
    choose 2 "$prog/prog.exe"
    press Обновление
    answer
    expect "boxes shown" "$shown" 1
    expect "files in archive/" "$(find "$pkg/archive" -type f | wc -l)" 0
    expect "program file" "$(cat "$prog/prog.exe")" old
}

# The checks of an upgrade from version 1, which a zero update ends in too.
expect_upgraded() {
    expect version "$(query 'select max(VERSION) from BASEVERSION')" 2.0
    expect "id the script drew from GEN_CLIENT_ID" "$(query "select ID_CLIENT from CLIENT where NAME = 'added'")" 59
    expect "GEN_GOODS_ID of the empty table" "$(query 'select gen_id(GEN_GOODS_ID, 0) from RDB$DATABASE')" 10001
    expect "column added by the script" "$(query "select count(*) from RDB\$RELATION_FIELDS where RDB\$FIELD_NAME = 'PHONE'")" 1
    expect "program file" "$(cat "$prog/prog.exe")" new
    expect report "$(cat "$rep/report.fr3")" new
    expect "archived program file" "$(cat "$pkg/archive/lib/prog.exe")" old
    expect "archived report" "$(cat "$pkg/archive/reports/report.fr3")" old
    [ -f "$pkg/archive/db/base.gdb" ] || why="$why; no archived database"
}

test_upgrade() {
    setup 1 || return
    update
    expect "boxes shown, the generators' and the last" "$shown" 2
    expect_upgraded
}

test_other_version() {
    setup 5 || return
    update
    expect version "$(query 'select max(VERSION) from BASEVERSION')" 5.0
    expect "program file" "$(cat "$prog/prog.exe")" old
}

test_zero_update() {
    setup "" || return
    update
    expect_upgraded
}

# A version with a dot and a date, under a culture that writes a decimal comma and the day first.
test_fractional_versions() {
    culture=fr_FR.UTF-8 setup 1.5 1.5 2.5 || return
    update
    expect version "$(query 'select max(VERSION) from BASEVERSION')" 2.5
    expect "rows dated today" "$(query 'select count(*) from BASEVERSION where DATEUPDATE = current_date')" 1
}

# Nothing is copied or run when a part of the backup fails, even if the others succeed.
test_backup_failure() {
    setup 1 || return
    rmdir "$pkg/archive/lib"
    update
    expect version "$(query 'select max(VERSION) from BASEVERSION')" 1.0
    expect "program file" "$(cat "$prog/prog.exe")" old
    expect report "$(cat "$rep/report.fr3")" old
}

# A program file that cannot be overwritten, as a running one on Windows, undoes the update.
test_locked_program_file() {
    setup 1 || return
    chattr +i "$prog/prog.exe"
    update
    chattr -i "$prog/prog.exe"
    expect version "$(query 'select max(VERSION) from BASEVERSION')" 1.0
    expect "column added by the script" "$(query "select count(*) from RDB\$RELATION_FIELDS where RDB\$FIELD_NAME = 'PHONE'")" 0
    expect report "$(cat "$rep/report.fr3")" old
}

# One script fails when run and one cannot be parsed.
test_restore() {
    setup 1 || return
    cp "$fixture/broken.sql" "$pkg/scripts"
    echo 'CRAETE TABLE TYPO (A integer);' > "$pkg/scripts/typo.sql"
    update
    expect version "$(query 'select max(VERSION) from BASEVERSION')" 1.0
    expect "column added by the good script" "$(query "select count(*) from RDB\$RELATION_FIELDS where RDB\$FIELD_NAME = 'PHONE'")" 0
    expect "program file" "$(cat "$prog/prog.exe")" old
}

run "the window opens with the versions of App.config in its title" test_start
run "without a database chosen the update is refused" test_refusal
run "a database at version 1 is upgraded to 2" test_upgrade
run "a database at another version is refused" test_other_version
run "a database without BASEVERSION gets the zero update first" test_zero_update
run "versions with a dot are read and written under a decimal comma culture" test_fractional_versions
run "a failed backup stops the update" test_backup_failure
run "a program file that cannot be replaced brings the archived files back" test_locked_program_file
run "a failing or unparsable script brings the archived files back" test_restore

echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
