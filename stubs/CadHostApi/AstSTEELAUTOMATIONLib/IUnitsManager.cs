// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IUnitsManager.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IUnitsManager
    {
        void getUnitOfDistance(IUnit unit);
        void getUnitOfAngle(IUnit unit);
        void getUnitOfWeight(IUnit unit);
        void getUnitOfArea(IUnit unit);
        void getUnitOfVolume(IUnit unit);
        void getUnitOfForce(IUnit unit);
        void getUnitOfMoment(IUnit unit);
        void getUnitOfWeightPerDistance(IUnit unit);
        void getUnitOfAreaPerDistance(IUnit unit);
        void getUnitOfStress(IUnit unit);
        void getUnitOfSectionModulus(IUnit unit);
        void getUnitOfMomentInertia(IUnit unit);
    }
}
