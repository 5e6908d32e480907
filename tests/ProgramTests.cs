/*
 * Tests a program that drives a power supply through HDP135VLib in two ways. End to end, Run
 * starts the built program with HDP135V_COM set and the tests match its printed key=value lines.
 * Directly, the last test calls the library's set methods and checks their read-back values.
 */
using System;
using System.Diagnostics;
using Xunit;

namespace HDP1223Demo
{
    public class ProgramTests
    {
        // Starts the built program in a terminal, as Console.ReadKey() needs one, and presses a key.
        static string Run(string com)
        {
            var start = new ProcessStartInfo("script", "-qec \"dotnet HDP1223Demo.dll\" /dev/null")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            start.Environment["HDP135V_COM"] = com;
            using var program = Process.Start(start)!;
            program.StandardInput.Write("x");
            program.StandardInput.Flush();
            // Reading to the end before waiting keeps a full output pipe from stalling the child.
            string output = program.StandardOutput.ReadToEnd();
            Assert.True(program.WaitForExit(30000));
            return output;
        }

        [Fact]
        public void SupplyAnsweringGetsSwitchedOnAndAWholeVoltageSet()
        {
            // The four lines must come in this order, and the voltage must be a whole number from
            // 1 to 29.
            Assert.Matches(@"init=True\r?\nsetPowerSwitch=True\r?\nreadState=True\r?\nreadVoltagValue=([1-9]|[12]\d)\r?\n", Run("1"));
        }

        [Fact]
        public void NoSupplyOnThePortStopsAfterInit()
        {
            string output = Run("2");
            Assert.Contains("init=False", output);
            // A failed init must print none of the later steps.
            Assert.DoesNotMatch("setPowerSwitch|readState|readVoltagValue", output);
        }

        [Fact]
        public void SwitchAndVoltageReadBackAsSet()
        {
            Assert.True(HDP135VLib.InitSerialPort(1));
            // Starting at true means a read that leaves the value untouched still fails the next
            // assert.
            bool readState = true;
            HDP135VLib.SetPowerSwitch(false);
            Assert.True(HDP135VLib.ReadPowerSwitch(ref readState));
            Assert.False(readState);
            Assert.True(HDP135VLib.SetPowerSwitch(true));
            HDP135VLib.ReadPowerSwitch(ref readState);
            Assert.True(readState);
            float readVoltag = 0;
            Assert.True(HDP135VLib.SetVoltag(12.5f));
            Assert.True(HDP135VLib.ReadVoltag_set(ref readVoltag));
            Assert.Equal(12.5f, readVoltag);
        }
    }
}
