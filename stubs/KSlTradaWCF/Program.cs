// Stand-in del servicio KSlTradaWCF: escucha en 127.0.0.1:PUERTO hasta que se detiene (Ctrl+C).
using System;
using System.Threading;
using KSlTradaWCF;

ServidorKSlTrada servidor = ServidorKSlTrada.Iniciar(int.Parse(args[0]));
Console.WriteLine("KSlTradaWCF (stand-in) escuchando en 127.0.0.1:" + servidor.Puerto);
Thread.Sleep(Timeout.Infinite);
