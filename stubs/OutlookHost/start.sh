#!/bin/sh
# Stand-in for Outlook's host part (not Outlook): starts the stand-in CRM server (stubs/SugarCrm) with its seed, then the
# stand-in Outlook (OutlookHost) with a copy of the sample mailbox, the add-in pointed at that CRM and its licence service.
# Work files (mailbox, CRM database, logs) stay in $TORRATIA_WORK (default /tmp/torratia); delete it to start afresh.
# Extra arguments go to OutlookHost (e.g. --user sally --password sally).
set -e
cd "$(dirname "$0")/../.."
WORK=${TORRATIA_WORK:-/tmp/torratia}
PORT=${TORRATIA_PORT:-0}
mkdir -p "$WORK"
[ -f "$WORK/mailbox.json" ] || cp stubs/OutlookHost/mailbox.json "$WORK/mailbox.json"
dotnet build stubs/SugarCrm -nologo -v q -clp:ErrorsOnly
dotnet build stubs/OutlookHost -nologo -v q -clp:ErrorsOnly

dotnet stubs/SugarCrm/bin/Debug/net10.0/SugarCrm.dll --port "$PORT" --db "$WORK/crm.db" --seed stubs/SugarCrm/seed.json >"$WORK/crm.log" 2>&1 &
CRM=$!
trap 'kill $CRM 2>/dev/null' EXIT INT TERM
for i in $(seq 600); do grep -q '^listening on ' "$WORK/crm.log" && break; sleep 0.2; done
URL=$(sed -n 's|^listening on \(.*\)/$|\1|p' "$WORK/crm.log")
[ -n "$URL" ] || { echo "the stand-in CRM did not start:"; cat "$WORK/crm.log"; exit 1; }
echo "stand-in CRM: $URL (admin/admin, sally/sally); mailbox: $WORK/mailbox.json"

mono stubs/OutlookHost/bin/Debug/net48/OutlookHost.exe "$WORK/mailbox.json" \
    --crm "$URL" --user admin --password admin --licence "$URL/license/soap.php" "$@"
