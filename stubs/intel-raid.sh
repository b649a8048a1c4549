#!/bin/sh
# Stand-in for an Intel RAID controller's part of the SNMP agent: a pass handler that snmpd runs
# as "intel-raid.sh -g OID". It prints the OID, its type and its value from the table
# stubs/intel-raid.table, read anew at every call, or nothing when the OID is not there.
[ "$1" = "-g" ] || exit 0
awk -v oid="$2" '$1 == oid { v = $0; sub(/^[^ ]+ +[^ ]+ /, "", v); print $1; print $2; print v; exit }' \
    "$(dirname "$0")/intel-raid.table"
