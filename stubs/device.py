#!/usr/bin/python3
"""Stand-in for the device: not its software, only enough of it for this program to run on this machine.

Serves FOLDER as the device's file system over SFTP on port 22 of ADDRESS, for the user and password
the program uses, lays out the files the program reads there, and runs the one command the program
sends: `cd /opt/ && dpkg -i FILE`, by unpacking that package into FOLDER; any other command is refused.

Usage: /usr/bin/python3 stubs/device.py ADDRESS SERIAL_NUMBER FOLDER
"""
import asyncio
import os
import re
import subprocess
import sys

import asyncssh

USER, PASSWORD = "root", "DEVICE_PASSWORD"


class Device(asyncssh.SSHServer):
    def begin_auth(self, username):
        return True

    def password_auth_supported(self):
        return True

    def validate_password(self, username, password):
        return username == USER and password == PASSWORD


def lay_out(root, serial_number):
    for folder in ("opt", "root/TSIRUN", "root/TSISYS", "home/TSILOG"):
        os.makedirs(os.path.join(root, folder), exist_ok=True)
    open(os.path.join(root, "root/TSISYS/TSIARG.TXT"), "a").close()
    with open(os.path.join(root, "home/TSILOG/serial_no.txt"), "w") as f:
        f.write(serial_number)


async def main(address, serial_number, root):
    root = os.path.abspath(root)
    lay_out(root, serial_number)

    def run_command(process):
        install = re.fullmatch(r"cd /opt/ && dpkg -i ([\w.+-]+)", process.command or "")
        if install:
            package = os.path.join(root, "opt", install.group(1))
            unpacked = subprocess.run(["dpkg-deb", "-x", package, root], capture_output=True, text=True)
            process.stderr.write(unpacked.stderr)
            status = unpacked.returncode
        else:
            process.stderr.write("command refused\n")
            status = 127
        process.exit(status)

    await asyncssh.create_server(
        Device, address, 22, reuse_address=True, reuse_port=True,
        server_host_keys=[asyncssh.generate_private_key("ssh-ed25519")],
        process_factory=run_command,
        sftp_factory=lambda channel: asyncssh.SFTPServer(channel, chroot=root))
    print("listening on", address, flush=True)
    await asyncio.Future()


if __name__ == "__main__":
    asyncio.run(main(*sys.argv[1:4]))
