#!/bin/sh
# Starts Debian's snmpd (net-snmp) for SnmpLib on udp:127.0.0.1:161, community "public", with
# the RAID controller stand-in stubs/intel-raid.sh serving 1.3.6.1.4.1.3582.4.1.4.
# Its conf, pid file and log go to stubs/run/; it returns once sysName.0 answers.
here=$(cd "$(dirname "$0")" && pwd)
run="$here/run"
answers() {
    [ -s "$run/snmpd.pid" ] && kill -0 "$(cat "$run/snmpd.pid")" 2>/dev/null &&
        snmpget -v2c -c public -t 1 -r 0 127.0.0.1 .1.3.6.1.2.1.1.5.0 >/dev/null 2>&1
}
answers && exit 0
mkdir -p "$run"
rm -f "$run/snmpd.pid"
cat > "$run/snmpd.conf" <<CONF
agentaddress udp:127.0.0.1:161
rocommunity public 127.0.0.1
disk /
pass .1.3.6.1.4.1.3582.4.1.4 /bin/sh $here/intel-raid.sh
CONF
/usr/sbin/snmpd -C -c "$run/snmpd.conf" -p "$run/snmpd.pid" -Lf "$run/snmpd.log" || exit 1
for i in 1 2 3 4 5 6 7 8 9 10; do
    answers && exit 0
    sleep 1
done
echo "snmpd did not answer; see $run/snmpd.log" >&2
exit 1
