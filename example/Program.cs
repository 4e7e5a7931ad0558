// Starts the mask shop: builds the scene, then reads one command a line from standard input.
using System;

ShopScene.Build();
Console.WriteLine(ShopScene.CommandList);
string line;
while ((line = Console.ReadLine()) != null)
{
    ShopScene.Command(line);
}
