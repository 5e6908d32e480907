/*
 * Stand-in for the power supply's native driver HDP135VLib.dll together with a supply held in
 * memory. The supply answers on the port number in the environment variable HDP135V_COM
 * (default 1). Bools are 4-byte ints, as the bindings marshal them.
 */
#include <stdlib.h>

static int portOpen;
static int powerSwitch;
static float voltagSet;

int InitSerialPort(unsigned char com)
{
    const char *answering = getenv("HDP135V_COM");
    portOpen = com == (answering ? atoi(answering) : 1);
    return portOpen;
}

int ReadPowerSwitch(int *readState)
{
    if (portOpen)
        *readState = powerSwitch;
    return portOpen;
}

int SetPowerSwitch(int state)
{
    if (portOpen)
        powerSwitch = state;
    return portOpen;
}

int ReadVoltag_set(float *readVoltag)
{
    if (portOpen)
        *readVoltag = voltagSet;
    return portOpen;
}

int SetVoltag(float voltag)
{
    if (portOpen)
        voltagSet = voltag;
    return portOpen;
}
