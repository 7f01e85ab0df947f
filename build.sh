#!/bin/sh
# Builds every project of Program.sln (Release) and runs every test assembly under Mono with the
# xunit console runner. Ends with one line "N passed, N failed"; exits non-zero on any failure.
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all

dotnet build Program.sln -c Release -nologo -v minimal || exit 1

packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: *//')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
log=$(mktemp)
status=0
# Tests that open windows need a display: without one, the runner runs under Xvfb.
xvfb=""
[ -z "${DISPLAY:-}" ] && command -v xvfb-run >/dev/null && xvfb="xvfb-run -a"
for dll in tests/*/bin/Release/net48/*.Tests.dll; do
    [ -f "$dll" ] || continue
    out=$(mktemp)
    $xvfb mono "$runner" "$dll" -noshadow -parallel none >"$out" 2>&1 || status=1
    cat "$out"; cat "$out" >>"$log"
    # An assembly that ends without its totals (a crash) counts as one failure.
    grep -qE "Total: [0-9]+" "$out" || { echo "   $(basename "$dll")  Total: 1, Errors: 1, Failed: 0, Skipped: 0 (no results)" >>"$log"; status=1; }
    rm -f "$out"
done
awk '/Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+/ && !/GRAND/ {
        for (i = 1; i <= NF; i++) {
            if ($i == "Total:") t += $(i+1); if ($i == "Errors:") e += $(i+1); if ($i == "Failed:") f += $(i+1)
        }
     }
     END { printf "%d passed, %d failed\n", t - f - e, f + e }' "$log"
rm -f "$log"
exit $status
