#!/usr/bin/env bash
# Builds the program and starts it on the Android host stand-in, with the back-office and licence
# stand-ins running on 127.0.0.1; all three stop when the program ends (the host brings the app back
# after a kill while its sticky service runs, as Android does: that is no end). Run folder (device storage,
# the stand-ins' logs and what the back office receives): $RUN_DIR, default ./run.
# RUN_SECONDS=60 ./start.sh stops the program after that many seconds.
set -euo pipefail
root="$(cd "$(dirname "$0")" && pwd)"
run="${RUN_DIR:-$root/run}"
for p in app/MobileApp.csproj stubs/AndroidHost/AndroidHost.csproj stubs/BackOffice/BackOffice.csproj stubs/LicenseService/LicenseService.csproj; do
  dotnet build -v:q -nologo "$root/$p" >/dev/null
done
mkdir -p "$run"
cd "$run"
mono "$root/stubs/BackOffice/bin/Debug/net48/BackOffice.exe" 5555 5556 "$root/stubs/BackOffice/data.json" > backoffice.out 2>&1 &
backoffice=$!
mono "$root/stubs/LicenseService/bin/Debug/net48/LicenseService.exe" 8085 > licence.out 2>&1 &
licence=$!
trap 'kill $backoffice $licence 2>/dev/null || true' EXIT
sleep 1
export ANDROID_HOST_ROOT="$run/device"
if [ -n "${RUN_SECONDS:-}" ]; then
  timeout "$RUN_SECONDS" mono "$root/stubs/AndroidHost/bin/Debug/net48/AndroidHost.exe" "$root/app/bin/Debug/net48/MobileApp.dll" || true
else
  mono "$root/stubs/AndroidHost/bin/Debug/net48/AndroidHost.exe" "$root/app/bin/Debug/net48/MobileApp.dll"
fi
