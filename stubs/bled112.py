#!/usr/bin/env python3
# Stand-in for a Bluegiga BLED112 USB dongle and its sensors (not the real device): speaks BGAPI
# on a pseudo-terminal linked as DIR/usb-Bluegiga_Low_Energy_Dongle_1-if00, and plays a few
# Bluetooth sensors behind it (heart rate, speed/cadence, power, Wahoo Kickr, Kinetic inRide),
# for machines with no such hardware. Python 3 standard library only.
#
# Usage: python3 stubs/bled112.py [--dir DIR] [--sensors hr,sc,pw,kickr,inride] [--silent-trainer]
# Prints "ready <link path>" on stdout when ready; logs one line per command on stderr.
# Standard input, one trigger a line: "drop" drops every open link (reason 0x0208).

import argparse
import math
import os
import random
import select
import signal
import struct
import sys
import time
import tty

LINK_NAME = 'usb-Bluegiga_Low_Energy_Dongle_1-if00'
PRIMARY, CHAR_DECL, CCC = b'\x00\x28', b'\x03\x28', b'\x02\x29'
WRONG_STATE, NOT_CONNECTED = 0x0181, 0x0186
LOCAL_TERMINATED, LINK_TIMEOUT = 0x0216, 0x0208
WHEEL_RATE = 30 / 3.6 / 2.096   # wheel revolutions per second at 30 km/h on a 2096 mm wheel
CRANK_RATE = 90 / 60.0          # crank revolutions per second at 90 rpm

NAMES = {(0, 8): 'system get_info', (6, 1): 'gap set_mode', (6, 2): 'gap discover',
         (6, 3): 'gap connect_direct', (6, 4): 'gap end_procedure', (6, 7): 'gap set_scan_parameters',
         (3, 0): 'connection disconnect', (3, 1): 'connection get_rssi',
         (4, 1): 'attclient read_by_group_type', (4, 3): 'attclient find_information',
         (4, 5): 'attclient attribute_write'}


def meter_power(t):
    """The power meter's power (W) at time t since the link opened."""
    return round(200 + 40 * math.sin(2 * math.pi * t / 30))


def u16(v):
    return struct.pack('<H', v)


def uuid128(text):
    return bytes.fromhex(text.replace('-', ''))[::-1]


def inride_uuid(n):
    return uuid128('E94101%02X-B434-446B-B5CC-36592FC4C724' % n)


def arr(data):
    return struct.pack('<B', len(data)) + bytes(data)


def hexs(data):
    return ' '.join('%02X' % b for b in data)


WAHOO_CP = uuid128('A026E005-0A7D-4AB3-97FA-F1500F9FEB8B')
# key, address, name, 16-bit advertised services, 128-bit advertised service,
# services: (service uuid, [(role, characteristic uuid, has CCC)])
SENSOR_TABLE = [
    ('hr', '0022D0000001', 'HR Sensor', [0x180D], None, [(u16(0x180D), [('meas', u16(0x2A37), True)])]),
    ('sc', '0022D0000002', 'SC Sensor', [0x1816], None, [(u16(0x1816), [('meas', u16(0x2A5B), True)])]),
    ('pw', '0022D0000003', 'PW Sensor', [0x1818], None, [(u16(0x1818), [('meas', u16(0x2A63), True)])]),
    ('kickr', '0022D0000004', 'KICKR Trainer', [0x1818], None,
     [(u16(0x1818), [('meas', u16(0x2A63), True), ('cp', WAHOO_CP, True)])]),
    ('inride', '0022D0000005', 'inRide', [0x1818], inride_uuid(0),
     [(inride_uuid(0), [('meas', inride_uuid(1), True), ('cp', inride_uuid(2), True),
                        ('config', inride_uuid(4), False)])]),
]


class Sensor:
    def __init__(self, key, addr, name, svc16, svc128, services):
        self.key, self.addr, self.name = key, bytes.fromhex(addr), name
        adv = b''
        if svc16:
            adv += arr(b'\x03' + b''.join(u16(s) for s in svc16))
        if svc128:
            adv += arr(b'\x07' + svc128)
        self.adv = adv + arr(b'\x09' + name.encode())
        self.attrs, self.groups, self.roles, self.ccc_of = [], [], {}, {}
        handle = 1
        for svc_uuid, chars in services:
            start = handle
            self.attrs.append((handle, PRIMARY))
            handle += 1
            for role, uuid, has_ccc in chars:
                self.attrs += [(handle, CHAR_DECL), (handle + 1, uuid)]
                self.roles[role] = handle + 1
                handle += 2
                if has_ccc:
                    self.attrs.append((handle, CCC))
                    self.ccc_of[handle] = handle - 1
                    handle += 1
            self.groups.append((start, handle - 1, svc_uuid))
        self.conn = None    # connection handle while a link is open
        self.gen = 0        # counts links, so timers of a closed link do nothing

    def open(self, conn, now):
        self.conn, self.t0, self.next_tick = conn, now, now + 1.0
        self.gen += 1
        self.cccs = {}      # value handle -> 1 notifications, 2 indications
        self.erg, self.target, self.power = False, 150, 150
        self.has_flywheel, self.spindown_enabled = 0, 0
        self.torque, self.torque_revs = 0.0, 0     # power meter: accumulated torque (1/32 Nm), crank revolutions counted

    def measurement(self, now):
        """The measurement value at time t since the link opened."""
        t = now - self.t0
        if self.key == 'hr':
            return struct.pack('<BB', 0x06, round(75 + 15 * math.sin(2 * math.pi * t / 60)))
        wheel, crank = int(t * WHEEL_RATE), int(t * CRANK_RATE)
        crank_time = int(64000 + crank / CRANK_RATE * 1024) % 65536
        if self.key == 'sc':
            wheel_time = int(64000 + wheel / WHEEL_RATE * 1024) % 65536
            return struct.pack('<BIHHH', 0x03, wheel, wheel_time, crank % 65536, crank_time)
        if self.key == 'pw':
            # torque source: crank (flag bit 3); each crank revolution adds the torque of the power at that rate
            for rev in range(self.torque_revs + 1, crank + 1):
                self.torque += meter_power(rev / CRANK_RATE) * 32 / (2 * math.pi * CRANK_RATE)
            self.torque_revs = crank
            wheel_time = int(63000 + wheel / WHEEL_RATE * 2048) % 65536
            return struct.pack('<HhHIHHH', 0x003C, meter_power(t), int(self.torque) % 65536, wheel, wheel_time,
                               crank % 65536, crank_time)
        if self.key == 'kickr':
            return struct.pack('<Hh', 0x0000, self.power)
        return u16(round(180 + 30 * math.sin(2 * math.pi * t / 30)))  # inride watts

    def second(self):
        """Once a second: an erg-mode Kickr moves its power toward the target."""
        if self.key == 'kickr' and self.erg and self.power != self.target:
            gap = self.target - self.power
            if abs(gap) <= 10:
                self.power = self.target
            else:
                self.power += int(math.copysign(math.ceil(abs(gap) / 2), gap))


class Stub:
    def __init__(self, args):
        self.silent = args.silent_trainer
        keys = [k.strip() for k in args.sensors.split(',') if k.strip()]
        known = {row[0]: row for row in SENSOR_TABLE}
        for k in keys:
            if k not in known:
                sys.exit('unknown sensor %r (choose from %s)' % (k, ','.join(known)))
        self.sensors = [Sensor(*row) for row in SENSOR_TABLE if row[0] in keys]
        self.master, self.slave = os.openpty()
        tty.setraw(self.slave)
        os.set_blocking(self.master, False)
        self.tty_path = os.ttyname(self.slave)
        os.makedirs(args.dir, exist_ok=True)
        self.link = os.path.join(args.dir, LINK_NAME)
        if os.path.lexists(self.link):
            os.unlink(self.link)
        os.symlink(self.tty_path, self.link)
        self.inbuf, self.outbuf, self.linebuf = b'', b'', b''
        self.links = {}         # connection handle -> sensor
        self.pending = {}       # connection handle -> (sensor or None, due time) of a connect_direct
        self.timers = []        # (due time, function)
        self.discovering, self.next_adv = False, 0.0
        self.stdin_open = True

    def log(self, text):
        sys.stderr.write(text + '\n')
        sys.stderr.flush()

    def send(self, event, cls, cid, payload):
        n = len(payload)
        self.outbuf += struct.pack('<BBBB', (0x80 if event else 0) | (n >> 8) & 7, n & 0xFF, cls, cid) + payload
        self.flush()

    def flush(self):
        try:
            while self.outbuf:
                self.outbuf = self.outbuf[os.write(self.master, self.outbuf):]
        except (BlockingIOError, InterruptedError):
            pass

    def respond(self, cls, cid, fmt, *values):
        self.send(False, cls, cid, struct.pack('<' + fmt, *values))

    def event(self, cls, cid, payload):
        self.send(True, cls, cid, payload)

    def after(self, delay, fn):
        self.timers.append((time.monotonic() + delay, fn))

    def value_event(self, sensor, handle, kind, value):
        self.event(4, 5, struct.pack('<BHB', sensor.conn, handle, kind) + arr(value))

    def close_link(self, conn, reason):
        sensor = self.links.pop(conn)
        self.event(3, 4, struct.pack('<BH', conn, reason))
        sensor.conn = None

    def free_handle(self):
        for h in range(8):
            if h not in self.links and h not in self.pending:
                return h
        return None

    # ---- commands -----------------------------------------------------------------------
    def handle_packet(self, cls, cid, p):
        name = NAMES.get((cls, cid), 'class %d id %d' % (cls, cid))
        self.log('rx %s %s' % (name, hexs(p)))
        try:
            self.dispatch(cls, cid, p)
        except (struct.error, IndexError) as e:
            self.log('bad payload for %s: %s' % (name, e))

    def dispatch(self, cls, cid, p):
        now = time.monotonic()
        if (cls, cid) == (0, 8):
            self.respond(0, 8, 'HHHHHBB', 1, 3, 2, 122, 3, 1, 1)
        elif (cls, cid) in ((6, 1), (6, 7)):
            self.respond(cls, cid, 'H', 0)
        elif (cls, cid) == (6, 2):
            self.respond(6, 2, 'H', 0)
            self.discovering, self.next_adv = True, now
        elif (cls, cid) == (6, 4):
            busy = self.discovering or bool(self.pending)
            self.discovering = False
            self.pending.clear()
            self.respond(6, 4, 'H', 0 if busy else WRONG_STATE)
        elif (cls, cid) == (6, 3):
            self.connect_direct(p[:6], p[6], now)
        elif cls == 3 and cid in (0, 1):
            conn = p[0]
            if cid == 0 and conn in self.links:
                self.respond(3, 0, 'BH', conn, 0)
                self.close_link(conn, LOCAL_TERMINATED)
            elif cid == 0:
                self.respond(3, 0, 'BH', conn, NOT_CONNECTED)
            elif conn in self.links:
                self.respond(3, 1, 'Bb', conn, random.randint(-58, -52))
            else:
                self.log('  no link %d: ignored' % conn)
        elif cls == 4 and cid in (1, 3, 5):
            conn = p[0]
            if conn not in self.links:
                self.log('  no link %d: ignored' % conn)
            elif cid == 1:
                start, end = struct.unpack_from('<HH', p, 1)
                self.respond(4, 1, 'BH', conn, 0)
                if p[5:6 + p[5]] == arr(PRIMARY):
                    for g_start, g_end, uuid in self.links[conn].groups:
                        if start <= g_start <= end:
                            self.event(4, 2, struct.pack('<BHH', conn, g_start, g_end) + arr(uuid))
                self.event(4, 1, struct.pack('<BHH', conn, 0, end))
            elif cid == 3:
                start, end = struct.unpack_from('<HH', p, 1)
                self.respond(4, 3, 'BH', conn, 0)
                for handle, uuid in self.links[conn].attrs:
                    if start <= handle <= end:
                        self.event(4, 4, struct.pack('<BH', conn, handle) + arr(uuid))
                self.event(4, 1, struct.pack('<BHH', conn, 0, end))
            else:
                handle = struct.unpack_from('<H', p, 1)[0]
                self.attribute_write(self.links[conn], handle, p[4:4 + p[3]])
        else:
            self.log('  not handled: ignored')

    def connect_direct(self, addr, addr_type, now):
        self.discovering = False
        sensor = next((s for s in self.sensors if s.addr == addr), None)
        busy = sensor is not None and (sensor.conn is not None
                                       or any(s is sensor for s, _ in self.pending.values()))
        handle = self.free_handle()
        if busy or handle is None:
            self.respond(6, 3, 'HB', WRONG_STATE, 0)
            return
        self.respond(6, 3, 'HB', 0, handle)
        # an unknown address waits for ever (until end_procedure), as the real dongle does
        self.pending[handle] = (sensor, now + 0.05 if sensor else float('inf'))

    def attribute_write(self, sensor, handle, data):
        conn, gen = sensor.conn, sensor.gen
        self.respond(4, 5, 'BH', conn, 0)
        self.event(4, 1, struct.pack('<BHH', conn, 0, handle))
        if handle in sensor.ccc_of and len(data) >= 1:
            sensor.cccs[sensor.ccc_of[handle]] = data[0] & 3
            self.log('  %s handle %d: %s' % (sensor.key, sensor.ccc_of[handle],
                                             ('off', 'notify', 'indicate', 'both')[data[0] & 3]))
        elif handle == sensor.roles.get('cp') and sensor.key == 'kickr' and data:
            self.kickr_control(sensor, handle, data)
        elif handle == sensor.roles.get('cp') and sensor.key == 'inride':
            ok = len(data) == 3 and data[0] == 0x01
            if ok:
                sensor.has_flywheel, sensor.spindown_enabled = data[1], data[2]
            self.value_event(sensor, handle, 2, bytes([0x01, 0x00 if ok else 0x01]))
            if ok and data[2] == 1:
                self.after(2.0, lambda: self.live(sensor, gen) and self.value_event(
                    sensor, handle, 2, struct.pack('<BI', 0x02, 2000 + int((time.time() * 37) % 900))))

    def kickr_control(self, sensor, handle, data):
        op, gen = data[0], sensor.gen
        if op == 0x42 and len(data) >= 3:
            sensor.erg, sensor.target = True, struct.unpack_from('<H', data, 1)[0]
        elif op in (0x40, 0x41):
            sensor.erg = False
        if not self.silent:
            self.value_event(sensor, handle, 2, bytes([0x02, op]))
        if op == 0x48:
            self.after(2.0, lambda: self.live(sensor, gen) and self.spindown_result(sensor, handle))

    def spindown_result(self, sensor, handle):
        t = time.monotonic() - sensor.t0
        decel_ms = 4500 + int(1200 * math.sin(t))
        rate = round((300 + 8 + 4 * math.cos(t)) * 100)
        raw = 300 + int(150 * (1 + math.sin(t / 3)))
        self.value_event(sensor, handle, 2, struct.pack('<BHHH', 0x5A, decel_ms, rate, raw))

    def live(self, sensor, gen):
        return sensor.conn is not None and sensor.gen == gen

    # ---- timers and triggers --------------------------------------------------------------
    def tick(self):
        now = time.monotonic()
        for conn, (sensor, due) in list(self.pending.items()):
            if now >= due:
                del self.pending[conn]
                self.links[conn] = sensor
                sensor.open(conn, now)
                self.event(3, 0, struct.pack('<BB', conn, 0x05) + sensor.addr +
                           struct.pack('<BHHHB', 0, 60, 500, 0, 0xFF))
        due = [t for t in self.timers if t[0] <= now]
        self.timers = [t for t in self.timers if t[0] > now]
        for _, fn in due:
            fn()
        for sensor in list(self.links.values()):
            if now >= sensor.next_tick:
                sensor.next_tick += 1.0
                sensor.second()
                meas = sensor.roles['meas']
                if sensor.cccs.get(meas):
                    kind = 1 if sensor.cccs[meas] & 1 else 2
                    self.value_event(sensor, meas, kind, sensor.measurement(now))
        if self.discovering and now >= self.next_adv:
            self.next_adv = now + 0.5
            waiting = [s for s, _ in self.pending.values()]
            for s in self.sensors:
                if s.conn is None and s not in waiting:
                    self.event(6, 0, struct.pack('<bB', random.randint(-64, -56), 0) + s.addr +
                               struct.pack('<BB', 0, 0xFF) + arr(s.adv))

    def trigger(self, line):
        if line == 'drop':
            self.log('trigger drop: %d link(s)' % len(self.links))
            for conn in sorted(self.links):
                self.close_link(conn, LINK_TIMEOUT)
        elif line:
            self.log('unknown trigger %r' % line)

    def run(self):
        print('ready ' + self.link, flush=True)
        stdin = sys.stdin.fileno() if sys.stdin else -1
        self.stdin_open = stdin >= 0
        while True:
            watch = [self.master] + ([stdin] if self.stdin_open else [])
            readable, _, _ = select.select(watch, [self.master] if self.outbuf else [], [], 0.05)
            if self.master in readable:
                try:
                    self.inbuf += os.read(self.master, 4096)
                except (BlockingIOError, InterruptedError):
                    pass
                except OSError as e:
                    self.log('read error: %s' % e)
                    time.sleep(0.05)
                while len(self.inbuf) >= 4:
                    n = ((self.inbuf[0] & 7) << 8) | self.inbuf[1]
                    if len(self.inbuf) < 4 + n:
                        break
                    cls, cid, payload = self.inbuf[2], self.inbuf[3], self.inbuf[4:4 + n]
                    self.inbuf = self.inbuf[4 + n:]
                    self.handle_packet(cls, cid, payload)
            if self.stdin_open and stdin in readable:
                try:
                    data = os.read(stdin, 4096)
                except OSError:
                    data = b''
                if not data:    # end of input: stop watching stdin, keep running
                    self.stdin_open, data = False, b'\n'
                self.linebuf += data
                while b'\n' in self.linebuf:
                    line, self.linebuf = self.linebuf.split(b'\n', 1)
                    self.trigger(line.decode(errors='replace').strip())
            self.flush()
            self.tick()

    def cleanup(self):
        try:
            if os.readlink(self.link) == self.tty_path:
                os.unlink(self.link)
        except OSError:
            pass


def main():
    ap = argparse.ArgumentParser(description='Stand-in BLED112 dongle on a pseudo-terminal.')
    ap.add_argument('--dir', default=os.environ.get('BLE_SERIAL_BY_ID') or '/dev/serial/by-id')
    ap.add_argument('--sensors', default='hr,sc,pw,kickr,inride')
    ap.add_argument('--silent-trainer', action='store_true')
    args = ap.parse_args()

    def stop(signum, frame):
        raise SystemExit(0)
    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)
    stub = None
    try:
        stub = Stub(args)
        stub.run()
    finally:
        if stub:
            stub.cleanup()


if __name__ == '__main__':
    main()
