#!/usr/bin/env bash
# Installs what the game needs to build, run and test on Debian: SDL2, OpenAL, FreeImage and FreeType
# (MonoGame ships them for linux-x64 only), ffmpeg for the content builder's audio, the DejaVu font,
# and Xvfb for running the window without a display.
set -euo pipefail
SUDO=$([ "$(id -u)" = 0 ] || echo sudo)
PACKAGES="libsdl2-2.0-0 libopenal-dev libfreeimage-dev libfreetype6 ffmpeg fonts-dejavu-core xvfb xauth"
if ! dpkg -s $PACKAGES >/dev/null 2>&1; then
    $SUDO apt-get update -qq
    DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y -qq $PACKAGES >/dev/null
fi
# The content builder looks for these two names on PATH
[ -x /usr/local/bin/mgcb-ffmpeg ] || $SUDO ln -sf "$(command -v ffmpeg)" /usr/local/bin/mgcb-ffmpeg
[ -x /usr/local/bin/mgcb-ffprobe ] || $SUDO ln -sf "$(command -v ffprobe)" /usr/local/bin/mgcb-ffprobe
