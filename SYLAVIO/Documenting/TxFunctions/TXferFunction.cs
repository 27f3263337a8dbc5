using System.Linq;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.TCS;
using SYLAVIO.Documenting.Types;

namespace SYLAVIO.Documenting.TxFunctions
{
    /// <summary>
    /// The transfer function of an instrument: the output it should give for an input, and the
    /// input that belongs to an output. It is stored by its Name and made again with Create.
    /// </summary>
    public abstract class TXferFunction
    {
        /// <summary>
        /// "Linear", "SquareRoot", or the name of a sensor curve such as "Pt100(385)" or "K".
        /// </summary>
        public abstract string Name { get; }

        public abstract double GetNominalInput(TValue output);

        public abstract double GetNominalOutput(TValue input);

        /// <summary>
        /// The function with this name between the two ranges; an official RTD curve or
        /// thermocouple type by its name, otherwise (also for null) the linear function.
        /// </summary>
        public static TXferFunction Create(string name, TRange input, TRange output)
        {
            if (name == SquareRootXferFunction.NAME)
                return new SquareRootXferFunction(input, output);
            TemperatureSensor sensor = (TemperatureSensor)RTD.GetRTDByOfficialName(name, false) ?? TC.InnerTCs.FirstOrDefault(tc => tc.Name == name);
            if (sensor != null)
                return new SensorXferFunction(sensor, input.Unit);
            return new LinearXferFunction(input, output);
        }
    }
}
