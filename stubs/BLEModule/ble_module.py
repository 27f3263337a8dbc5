#!/usr/bin/env python3
# Stand-in for the BLE module (an RN4020-style BTM-452 on the main board's serial port) and the phone
# that connects to it. It makes the serial link with socat, a pseudo-terminal pair: the program opens
# PORT (default /tmp/ttyBLE, the BLEPort setting), the module answers on PORT.module. It answers the
# module commands from its own state (name, features, services, private service, echo, ...), reads
# the module's wake and mode pins from the GPIO stand-in's file (/tmp/SYLAVIO.gpio, pins 12 and 13),
# and serves the phone on TCP (default 127.0.0.1:5031, e.g. `nc 127.0.0.1 5031`): a TCP connection
# is a phone connecting ("Connected"; "MLDP" once the mode pin is high), its lines go to the program
# while in MLDP, the program's data comes back, and closing it ends the link ("Connection End").
import argparse, ctypes, os, select, signal, socket, subprocess, sys, time

ap = argparse.ArgumentParser(description="BLE module stand-in")
ap.add_argument("--port", default=os.environ.get("BLE_PORT", "/tmp/ttyBLE"))
ap.add_argument("--phone", type=int, default=int(os.environ.get("BLE_PHONE_PORT", "5031")))
ap.add_argument("--gpio", default=os.environ.get("GPIO_FILE", "/tmp/SYLAVIO.gpio"))
ap.add_argument("--wake-pin", default="12")
ap.add_argument("--mode-pin", default="13")
args = ap.parse_args()

module_end = args.port + ".module"
# socat ends with this process, however it ends (PR_SET_PDEATHSIG).
socat = subprocess.Popen(["socat", "pty,raw,echo=0,link=" + args.port, "pty,raw,echo=0,link=" + module_end],
                         preexec_fn=lambda: ctypes.CDLL(None).prctl(1, signal.SIGTERM))
signal.signal(signal.SIGTERM, lambda *a: sys.exit(0))
for _ in range(50):
    if os.path.exists(module_end):
        break
    time.sleep(0.1)
ser = os.open(module_end, os.O_RDWR | os.O_NOCTTY)
server = socket.socket()
server.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
server.bind(("127.0.0.1", args.phone))
server.listen(1)

address = "001EC0A1B2C3"
st = {"name": "RN4020_B2C3", "echo": False, "fw": "1.33BEC", "hw": "2.0", "sw": "1.33", "tx": "4",
      "SR": "00000000", "SS": "00000000", "ST": "0006,0000,0064", "SE": "0", "model": "BTM-452",
      "private": None, "chars": {}}
pins = {"wake": False, "mode": False}
state = {"dormant": False, "mldp": False}
phone = None
serbuf = b""


def log(text):
    print("ble-module: " + text, flush=True)


def out(line):
    os.write(ser, (line + "\r\n").encode())


def awake():
    return pins["wake"] and not state["dormant"]


def drop_phone(announce):
    global phone
    if phone is not None:
        phone.close()
        phone = None
        state["mldp"] = False
        log("phone disconnected")
        if announce:
            out("Connection End")


def is_hex(text, n=None):
    try:
        int(text, 16)
        return n is None or len(text) == n
    except ValueError:
        return False


def command(line):
    if st["echo"]:
        out(line)
    cmd, _, arg = line.partition(",")
    parts = arg.split(",") if arg else []
    if line == "+":
        st["echo"] = not st["echo"]
        return "Echo On" if st["echo"] else "Echo Off"
    if line in ("GDF", "GDH", "GDR"):
        return st[{"GDF": "fw", "GDH": "hw", "GDR": "sw"}[line]]
    if line == "M":
        return "-%d" % (50 + int(time.time()) % 10) if phone else "ERR"
    if line == "D":
        for item in ("BTA=" + address, "Name=" + st["name"], "Connected=" + ("yes" if phone else "no"),
                     "Authen=2", "Features=" + st["SR"], "Services=" + st["SS"], "TxPower=" + st["tx"]):
            out(item)
        return None
    if cmd == "SP" and arg in [str(i) for i in range(8)]:
        st["tx"] = arg
    elif cmd == "SN" and 0 < len(arg) <= 20:
        st["name"] = arg
    elif cmd == "S-" and 0 < len(arg) <= 15:
        st["name"] = arg + "_" + address[-4:]
    elif cmd in ("SR", "SS") and is_hex(arg, 8):
        st[cmd] = arg
    elif cmd == "ST" and len(parts) == 3 and all(is_hex(p, 4) for p in parts):
        st["ST"] = arg
    elif cmd == "SE" and arg in ("0", "1"):
        st["SE"] = arg
    elif cmd in ("SDM", "SDH", "SDF") and arg:
        st[{"SDM": "model", "SDH": "hw", "SDF": "fw"}[cmd]] = arg
    elif line == "PZ":
        st["private"], st["chars"] = None, {}
    elif cmd == "PS" and is_hex(arg, 32):
        st["private"] = arg
    elif cmd == "PC" and st["private"] and len(parts) == 3 and is_hex(parts[0], 32) and is_hex(parts[1], 2) and is_hex(parts[2], 2):
        st["chars"][parts[0]] = ""
    elif cmd == "SUW" and len(parts) == 2 and parts[0] in st["chars"] and is_hex(parts[1]):
        st["chars"][parts[0]] = parts[1]
    elif cmd == "SF" and arg in ("1", "2"):
        st.update(name="RN4020_" + address[-4:], SR="00000000", SS="00000000", private=None, chars={})
    elif line in ("A", "Y"):
        pass
    elif line == "R,1":
        out("AOK")
        drop_phone(False)
        out("Reboot")
        return "CMD"
    elif line == "K":
        if phone is None:
            return "ERR"
        out("AOK")
        drop_phone(True)
        return None
    elif line == "O":
        out("AOK")
        drop_phone(False)
        state["dormant"] = True
        log("dormant")
        return None
    else:
        return "ERR"
    return "AOK"


def read_pins():
    values = {}
    try:
        with open(args.gpio) as f:
            for row in f:
                key, _, value = row.strip().partition("=")
                values[key] = value == "1"
    except OSError:
        pass
    if not values:
        return  # none yet, or the file is being rewritten
    wake, mode = values.get(args.wake_pin, False), values.get(args.mode_pin, False)
    if wake and not pins["wake"]:
        state["dormant"] = False
        log("woken")
    if not wake and pins["wake"]:
        drop_phone(False)
        log("asleep")
    pins["wake"], pins["mode"] = wake, mode
    if phone is not None and mode and not state["mldp"]:
        state["mldp"] = True
        out("MLDP")
    elif state["mldp"] and not mode:
        state["mldp"] = False
        out("CMD")


log("serial %s (program end %s), phone on 127.0.0.1:%d" % (module_end, args.port, args.phone))
try:
    while True:
        ready, _, _ = select.select([ser, server] + ([phone] if phone else []), [], [], 0.05)
        read_pins()
        if ser in ready:
            data = os.read(ser, 4096)
            if state["mldp"] and phone is not None:
                try:
                    phone.sendall(data)
                except OSError:
                    drop_phone(True)
            elif awake():
                serbuf += data
                while b"\n" in serbuf:
                    line, serbuf = serbuf.split(b"\n", 1)
                    line = line.decode(errors="replace").strip("\r")
                    if line:
                        reply = command(line)
                        if reply:
                            out(reply)
        if server in ready:
            conn, _ = server.accept()
            if phone is not None or not awake():
                conn.close()
                log("phone refused (module %s)" % ("busy" if phone else "off"))
            else:
                phone = conn
                log("phone connected")
                out("Connected")
        if phone is not None and phone in ready:
            try:
                data = phone.recv(4096)
            except OSError:
                data = b""
            if not data:
                drop_phone(True)
            elif state["mldp"]:
                os.write(ser, data)
finally:
    socat.terminate()
