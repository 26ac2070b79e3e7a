// Ejemplo: hace la parte de un cliente COM (un programa Delphi MIDAS o un script PHP) contra KSlTrada.
// dotnet run --project example -- HOST PUERTO USUARIO EMPRESA
using System;
using System.Linq;
using System.Runtime.InteropServices;
using KSlTradaBD;

// The four arguments are read by position, so fewer than four throws before any call is made.
// proveedor is the provider name that every AS_ call uses.
string usuario = args[2], empresa = args[3], proveedor = "dspEmpleados";
// ownerData is passed by ref to several AS_ calls in turn, so whatever one call leaves in it goes
// into the next.
object ownerData = null;
KSlTrada trada = new KSlTrada();
trada.Set_Appserver(args[0], args[1]);

// The calls run in this order, login first and then the company. Each one prints either its result
// or the COMException message, so one failing call does not stop the rest.
Llamar("ProgramLogin", () => trada.ProgramLogin(new object[] { usuario, "clave" }, out object datos, out string error) + ", datos " + Texto(datos) + ", error '" + error + "'");
Llamar("AsignaEmpresa", () => { trada.AsignaEmpresa(new object[] { empresa }); return empresa; });
Llamar("BuscarFechaServidor", () => trada.BuscarFechaServidor().ToString("yyyy-MM-dd HH:mm:ss"));
Llamar("Generic", () => trada.Generic(new object[] { "NM_EMPLE", "COD_EMPL", 10 }, out object datos) + ", datos " + Texto(datos));
Llamar("EjecutarSQL", () => trada.EjecutarSQL(new object[] { "SELECT NOM_EMPL FROM NM_EMPLE" }, out object datos, out string error) + ", datos " + Texto(datos) + ", error '" + error + "'");
Llamar("BuscarPathProgramaArreglo", () => { trada.BuscarPathProgramaArreglo(new object[] { "NMPRLIQU", "NMREPORT" }, "P1=A", "ADM", usuario, out object datos); return Texto(datos); });
Llamar("GenerarRMT", () => trada.GenerarRMT(new object[] { "RMT", 2026, 12 }).ToString());
Llamar("ActualizarSalidas", () => { trada.ActualizarSalidas("NMPRLIQU"); return "NMPRLIQU"; });
Llamar("Procesar", () => trada.Procesar(new object[] { "NMPRLIQU", 2026 }, out object datos, out string error) + ", datos " + Texto(datos) + ", error '" + error + "'");
Llamar("Progreso", () => trada.Progreso(new object[] { "NMPRLIQU" }, out object datos, out string error) + ", datos " + Texto(datos) + ", error '" + error + "'");
Llamar("AS_GetProviderNames", () => Texto(trada.AS_GetProviderNames()));
Llamar("AS_GetRecords", () =>
{
    object parametros = new object[] { "01", usuario };
    // parametros is typed object so that it can be passed by ref.
    object registros = trada.AS_GetRecords(proveedor, 50, out int recsOut, 0, "SELECT * FROM NM_EMPLE", ref parametros, ref ownerData);
    return Texto(registros) + ", RecsOut " + recsOut;
});
Llamar("AS_GetParams", () => Texto(trada.AS_GetParams(proveedor, ref ownerData)));
Llamar("AS_DataRequest", () => Texto(trada.AS_DataRequest(proveedor, new object[] { "COD_EMPL", "01" })));
Llamar("AS_RowRequest", () => Texto(trada.AS_RowRequest(proveedor, "fila 01", 1, ref ownerData)));
Llamar("AS_Execute", () =>
{
    object parametros = new object[] { empresa };
    trada.AS_Execute(proveedor, "UPDATE NM_EMPLE SET COD_EMPR = :1", ref parametros, ref ownerData);
    // Printing parametros after the call shows any value that AS_Execute wrote back through ref.
    return "Params " + Texto(parametros);
});
Llamar("AS_ApplyUpdates", () => Texto(trada.AS_ApplyUpdates(proveedor, "delta", 0, out int errores, ref ownerData)) + ", ErrorCount " + errores);
// This is reached only if no exception other than COMException escaped Llamar.
trada.Dispose();

// Only COMException is caught, so any other exception ends the program.
static void Llamar(string llamada, Func<string> hacer)
{
    try { Console.WriteLine(llamada + ": " + hacer()); }
    catch (COMException ex) { Console.WriteLine(llamada + ": COMException: " + ex.Message); }
}

// Texto recurses into nested arrays and shows DBNull by name, while null prints as empty: { "a",
// new object[] { 1, DBNull.Value }, null } gives "[a, [1, DBNull], ]".
static string Texto(object valor) =>
    valor is object[] arreglo ? "[" + string.Join(", ", arreglo.Select(Texto)) + "]" : valor is DBNull ? "DBNull" : Convert.ToString(valor);
