#!/usr/bin/env bash
# Builds the solution and runs the tests on a clean checkout: installs Mono, libgdiplus and
# MariaDB where missing, starts MariaDB on this machine and loads the schema.
set -euo pipefail
cd "$(dirname "$0")"
need=()
command -v mono >/dev/null || need+=(mono-complete)
[ -e /usr/lib/libgdiplus.so ] || [ -e /usr/lib/libgdiplus.so.0 ] || ls /usr/lib/*/libgdiplus.so* >/dev/null 2>&1 || need+=(libgdiplus)
command -v mariadbd >/dev/null || command -v mysqld >/dev/null || need+=(mariadb-server)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
fi
./db.sh
export MONO_IOMAP=all
dotnet build RALRAVIA.sln -nologo -v q
set +e
dotnet test tests/RALRAVIA.Tests --no-build -nologo "$@" | tee /tmp/ralravia-test.log
rc=${PIPESTATUS[0]}
# the plain closing line: N passed, N failed
sed -nE 's/.*Failed: +([0-9]+), Passed: +([0-9]+), Skipped: +([0-9]+).*/\2 passed, \1 failed, \3 skipped/p' /tmp/ralravia-test.log | tail -1
exit $rc
